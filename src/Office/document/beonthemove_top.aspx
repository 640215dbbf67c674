<%@ Page language="c#" Codebehind="beonthemove_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.document.beonthemove_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>公文办理</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="beonthemove_top" method="post" runat="server">
			<iewc:Toolbar id="ToolbarEnregister" runat="server" Width="100%" Visible="False">
				<iewc:ToolbarButton id="btnEnregisterAdd" Text="登记" ImageUrl="~/images/add.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEnregisterEdit" Text="修改" ImageUrl="~/images/edit.png" Enabled="False"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEnregisterDelete" Text="删除" ImageUrl="~/images/blank.gif" Enabled="False"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEnregisterSearch" Text="搜索" ImageUrl="~/images/search.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEnregisterFilter" Text="筛选" ImageUrl="~/images/filter.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEnregisterExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="ToolbarTransaction" runat="server" Width="100%" Visible="False">
				<iewc:ToolbarButton id="btnTransactionEdit" Text="修改" ImageUrl="~/images/edit.png" Enabled="False"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnTransactionAttorney" Text="代理" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnTransactionSearch" Text="搜索" ImageUrl="~/images/search.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnTransactionFilter" Text="筛选" ImageUrl="~/images/filter.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnTransactionExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="ToolbarHasten" runat="server" Width="100%" Visible="False">
				<iewc:ToolbarButton id="btnHastenTransaction" Text="催办" ImageUrl="~/images/blank.gif" Enabled="False"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHastenRecordQuery" Text="查看催办历史记录" ImageUrl="~/images/query.png" Enabled="False"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHastenInformationQuery" Text="查看公文信息" ImageUrl="~/images/query.png" Enabled="False"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHastenSearch" Text="搜索" ImageUrl="~/images/search.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHastenFilter" Text="筛选" ImageUrl="~/images/filter.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHastenExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="ToolbarTurnJump" runat="server" Width="100%" Visible="False">
				<iewc:ToolbarButton id="btnTurnJumpSearch" Text="搜索" ImageUrl="~/images/search.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnTurnJumpFilter" Text="筛选" ImageUrl="~/images/filter.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnTurnJumpExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="ToolbarWorkOut" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnWorkOutAdd" Text="新建" ImageUrl="~/images/add.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnWorkOutEdit" Text="修改" ImageUrl="~/images/edit.png" Enabled="False"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnWorkOutDelete" Text="删除" ImageUrl="~/images/blank.gif" Enabled="False"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnWorkOutSearch" Text="搜索" ImageUrl="~/images/search.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnWorkOutFilter" Text="筛选" ImageUrl="~/images/filter.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnWorkOutHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnWorkOutExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
		</form>
	</body>
</HTML>
