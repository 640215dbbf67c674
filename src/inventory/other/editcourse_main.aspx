<%@ Page language="c#" Codebehind="editcourse_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.other.editcourse_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>交易控制期间设定</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<body MS_POSITIONING="FlowLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="editcourse_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnEdit" Text="修改" ImageUrl="~/images/edit.png"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="ToolbarEdit" runat="server" Width="100%" Visible="False">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server" CssClass="MustFillItem">上次月结年度：</asp:Label></TD>
					<TD><asp:TextBox id="txtYear" runat="server" Width="60px" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server" CssClass="MustFillItem">月份：</asp:Label></TD>
					<TD><asp:TextBox id="txtMonth" runat="server" Width="40px" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server" CssClass="MustFillItem">交易控制期间设定值（月）：</asp:Label></TD>
					<TD colSpan="3"><asp:TextBox id="txtNumMonth" runat="server" Width="40px" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label4" runat="server">可交易日期从：</asp:Label></TD>
					<TD><asp:TextBox id="txtDateStart" runat="server" Width="90px" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label5" runat="server">至：</asp:Label></TD>
					<TD><asp:TextBox id="txtDateEnd" runat="server" Width="90px" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
