<%@ Page language="c#" Codebehind="editlockorder_choose_dialog.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Order.editlockorder_choose_dialog" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>锁定订单维护选择</title>
		<base target="_self">
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="editlockorder_choose_dialog" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnYes" Text="确定" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<asp:RadioButtonList id="RadioButtonList1" runat="server">
				<asp:ListItem Value="0" Selected="True">锁定生产订单修改—母件</asp:ListItem>
				<asp:ListItem Value="1">锁定生产订单修改—子件</asp:ListItem>
			</asp:RadioButtonList>
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">起始生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtNo1" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server">结束生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtNo2" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
