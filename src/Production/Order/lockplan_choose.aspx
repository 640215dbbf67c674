<%@ Page language="c#" Codebehind="lockplan_choose.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Order.lockplan_choose" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>生产订单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="lockplan_choose" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnYes" Text="确定" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<asp:Label id="Label8" runat="server">显示方式：</asp:Label>
			<asp:RadioButtonList id="RadioButtonList1" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
				<asp:ListItem Value="0" Selected="True">按照—销售订单单号</asp:ListItem>
				<asp:ListItem Value="1">按照—物料编号</asp:ListItem>
			</asp:RadioButtonList>
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">起始销售订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtSale1" runat="server" Width="100px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label3" runat="server">行号：</asp:Label></TD>
					<TD><asp:TextBox id="txtseq1" runat="server" Width="100px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server">结束销售订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtSale2" runat="server" Width="100px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server">行号：</asp:Label></TD>
					<TD><asp:TextBox id="txtseq2" runat="server" Width="100px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label5" runat="server">起始物料编号：</asp:Label></TD>
					<TD><asp:TextBox id="txtStuff1" runat="server" Width="100px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label6" runat="server">结束物料编号：</asp:Label></TD>
					<TD><asp:TextBox id="txtStuff2" runat="server" Width="100px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
