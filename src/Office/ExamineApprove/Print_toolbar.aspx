<%@ Page language="c#" Codebehind="Print_toolbar.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ExamineApprove.Print_toolbar" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印</title>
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
				case "btnQuery":
					JSU.dialog("Frame.aspx?sTitle=" + escape("查询条件") + "&sSrc=Print_" + document.forms[0].PrintClass.value + "_query.aspx", 320, 200, main, null);
					break;
				case "btnPrint":
					parent.frames["frame_main"].focus();
					parent.frames["frame_main"].print();
					break;
				case "btnExit":
					window.top.close();
					break;
			}
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Print_toolbar" method="post" runat="server">
			<iewc:Toolbar id="f_toolbar" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnQuery" Text="查询" ImageUrl="~/images/query.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
		</form>
	</body>
</HTML>
