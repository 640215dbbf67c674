<%@ Page language="c#" Codebehind="timecard_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.timecard_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>考勤登记</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="timecard_top" method="post" runat="server">
			<iewc:Toolbar id="ToolbarOut" runat="server" Width="100%" Visible="False">
				<iewc:ToolbarButton id="btnAppliedOut" Text="申请外出" ImageUrl="~/images/add.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnComeBack" Text="外出归来" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnOutExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="ToolbarLeave" runat="server" Width="100%" Visible="False">
				<iewc:ToolbarButton id="btnLeaveAdd" Text="请假申请" ImageUrl="~/images/add.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnLeaveDelete" Text="删除" ImageUrl="~/images/blank.gif" Enabled="False"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnLeaveQuery" Text="查询" ImageUrl="~/images/query.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnLeaveExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="ToolbarGoOnErrands" runat="server" Width="100%" Visible="False">
				<iewc:ToolbarButton id="btnAddGoOnErrands" Text="出差申请" ImageUrl="~/images/add.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnBackGoOnErrands" Text="归来" ImageUrl="~/images/blank.gif" Enabled="False"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnQueryGoOnErrands" Text="查询" ImageUrl="~/images/query.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExitGoOnErrands" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="ToolbarDutyQuery" runat="server" Width="100%" Visible="False">
				<iewc:ToolbarButton id="btnDutyQuerySearch" Text="搜索" ImageUrl="~/images/search.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnDutyQueryFilter" Text="筛选" ImageUrl="~/images/filter.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnDutyQueryExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="ToolbarDuty" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnDutyRegister" Text="上班登记" ImageUrl="~/images/chalkitup.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
		</form>
	</body>
</HTML>
