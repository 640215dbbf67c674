<%@ Page language="c#" Codebehind="proclaim_top.cs" AutoEventWireup="false" Inherits="brametra.Office.document.proclaim_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>公告通知浏览</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="proclaim_top" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnQuery" Text="查询" ImageUrl="~/images/query.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:Label id="Label1" runat="server">公告范围：</asp:Label>
			<asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
				<asp:ListItem Value="ALL_DEPT" Selected="True">全体公告</asp:ListItem>
				<asp:ListItem Value="DEPT">部门公告</asp:ListItem>
			</asp:RadioButtonList>
		</form>
	</body>
</HTML>
