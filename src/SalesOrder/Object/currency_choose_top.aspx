<%@ Page language="c#" Codebehind="currency_choose_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Object.currency_choose_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>currency_choose_top</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="currency_choose_top" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnConfirm" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnSearch" Text="搜索" ImageUrl="~/images/search.png"></iewc:ToolbarButton>
			</iewc:Toolbar>
		</form>
	</body>
</HTML>
