<%@ Page language="c#" Codebehind="Approve_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ExamineApprove.Approve_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>事务审批</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		function clickedButton()
		{
			var e = toolbar_onbuttonclick.caller && toolbar_onbuttonclick.caller.arguments[0];
			if (!e || !e.srcNode) e = window.event;
			e.returnValue = false;
			return e.srcNode.id;
		}
		function toolbar_onbuttonclick()
		{
			var main = "parent.frames['frame_main'].document.forms[0]";
			switch (clickedButton())
			{
				case "btnSearch":
					JSU.submit("document.forms[0]", "Approve_top.aspx?action=ToolbarButtonclick&Args=Search");
					break;
				case "btnFilter":
					JSU.submit("document.forms[0]", "Approve_top.aspx?action=ToolbarButtonclick&Args=Filter");
					break;
				case "btnApprove":
					JSU.submit(main, "Approve_main.aspx?action=Approve");
					break;
				case "btnAgent":
					JSU.dialog("Approve_agent.aspx", 700, 500, main, null);
					break;
				case "btnHelp":
					JSU.submit("document.forms[0]", "Approve_top.aspx?action=ToolbarButtonclick&Args=Help");
					break;
				case "btnExit":
					window.top.close();
					break;
			}
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Approve_top" method="post" runat="server">
			<iewc:Toolbar id="f_toolbar" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSearch" Text="搜索" ImageUrl="~/images/search.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnFilter" Text="筛选" ImageUrl="~/images/filter.png"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnApprove" Text="审批" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnAgent" Text="代理人" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
		</form>
	</body>
</HTML>
