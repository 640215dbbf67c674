<%@ Page language="c#" Codebehind="Approve_agent_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ExamineApprove.Approve_agent_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>审批代理人</title>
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
				case "btnAdd":
					JSU.dialog("Frame.aspx?sTitle=" + escape("增加审批代理人") + "&sSrc=Approve_agent_add.aspx", 320, 180, main, null);
					break;
				case "btnDelete":
					if (confirm("确定删除选中的审批代理人吗？"))
						JSU.submit(main, "Approve_agent_main.aspx?action=Delete");
					break;
				case "btnExit":
					window.top.close();
					break;
			}
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Approve_agent_top" method="post" runat="server">
			<iewc:Toolbar id="f_toolbar" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnAdd" Text="增加" ImageUrl="~/images/add.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnDelete" Text="删除" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
		</form>
	</body>
</HTML>
