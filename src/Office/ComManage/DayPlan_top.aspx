<%@ Page language="c#" Codebehind="DayPlan_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.DayPlan_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>DayPlan_top</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="DayPlan_top" method="post" runat="server">
			<asp:DropDownList id="DropDownList1" runat="server" AutoPostBack="True"></asp:DropDownList>
			<asp:DropDownList id="DropDownList2" runat="server" AutoPostBack="True"></asp:DropDownList>
			<asp:Button id="Button1" runat="server" Text="Button1"></asp:Button>
			<asp:Button id="Button2" runat="server" Text="Button2"></asp:Button>
			<asp:Button id="Button3" runat="server" Text="Button3"></asp:Button>
			<asp:Button id="Button4" runat="server" Text="Button4"></asp:Button>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnNew" Text="New" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnDelete" Text="删除" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnQuery" Text="查询" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
		</form>
	</body>
</HTML>
