<%@ Page language="c#" Codebehind="Leadtime01.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpPreparative.leadtime01" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>提前期计算</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 后台计算未完成时每秒提交一次本页，直到服务器取到结果
		function startRefresh()
		{
			window.setTimeout(function(){ document.forms[0].submit(); }, 1000);
		}
		// 计算期间显示提示并停用工具条
		function doFilter()
		{
			var l = document.getElementById("Label1");
			if (l) l.innerHTML = "正在计算，请稍候……";
			var t = document.getElementById("Toolbar1");
			if (t) t.style.display = "none";
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="leadtime01" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnCalculate" Text="计算" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<asp:Label id="Label1" runat="server" style="MARGIN: 6px"></asp:Label>
		</form>
	</body>
</HTML>
