<%@ Page language="c#" Codebehind="buslinequery_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.publicInfo.buslinequery_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>公交线路查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" scroll="no" MS_POSITIONING="FlowLayout">
		<form id="buslinequery_top" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnQuery" Text="查询" ImageUrl="../../images/search.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnFilter" Text="筛选" ImageUrl="../../images/filter.png"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarLabel Text="城市"></iewc:ToolbarLabel>
				<iewc:ToolbarDropDownList id="btnCityName"></iewc:ToolbarDropDownList>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnUpdate" Text="更新" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:Label id="Label1" runat="server">查询方式</asp:Label>
			<asp:RadioButtonList id="rblQueryRange" runat="server" AutoPostBack="True" RepeatDirection="Horizontal" RepeatLayout="Flow">
				<asp:ListItem Value="station" Selected="True">按站点查询</asp:ListItem>
				<asp:ListItem Value="line">按线路查询</asp:ListItem>
			</asp:RadioButtonList>
			<asp:Label id="LStartStation" runat="server">起始站</asp:Label>
			<asp:TextBox id="txtStartStation" runat="server" Width="120px"></asp:TextBox>
			<asp:Label id="LEndStation" runat="server">终点站</asp:Label>
			<asp:TextBox id="txtEndStation" runat="server" Width="120px"></asp:TextBox>
			<asp:Label id="LBusLine" runat="server">公交线路</asp:Label>
			<asp:TextBox id="txtBusLine" runat="server" Width="120px"></asp:TextBox>
		</form>
	</body>
</HTML>
