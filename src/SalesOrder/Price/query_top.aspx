<%@ Page language="c#" Codebehind="query_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Price.query_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>query_top</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="query_top" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:CheckBox id="CheckBox1" runat="server" AutoPostBack="True"></asp:CheckBox>
			<asp:CheckBox id="CheckBox2" runat="server" AutoPostBack="True"></asp:CheckBox>
			<asp:CheckBox id="CheckBox3" runat="server" AutoPostBack="True"></asp:CheckBox>
			<asp:CheckBox id="CheckBox4" runat="server" AutoPostBack="True"></asp:CheckBox>
			<asp:TextBox id="txtBeginID" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndID" runat="server"></asp:TextBox>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSearch" Text="搜索" ImageUrl="~/images/search.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnFilter" Text="筛选" ImageUrl="~/images/filter.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnQuery" Text="查询" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
		</form>
	</body>
</HTML>
