<%@ Page language="c#" Codebehind="Plantask02.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpPreparative.plantask02" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>计划任务检查</title>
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
			var t = parent.frames["frame01"] ? parent.frames["frame01"].document.getElementById("Toolbar1") : null;
			if (t) t.style.display = "none";
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="plantask02" method="post" runat="server">
			<P style="MARGIN: 10px">检查MRP准备数据中的计划任务，清除物料已不存在或需求数量、需求日期无效的任务。<BR><span id="Label1"></span></P>
		</form>
	</body>
</HTML>
