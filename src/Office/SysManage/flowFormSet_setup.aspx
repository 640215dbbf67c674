<%@ Page language="c#" Codebehind="flowFormSet_setup.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.flowFormSet_setup" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>表单设置</title>
		<script language="javascript">
		// 表单设置的表格：点到的行（Name行号Row列号）记在 Hidden1 中，删除行删它（工具条提交 flowFormSet_setup_main）
		document.addEventListener("focusin", function(e) { var n = e.target.name || e.target.id || ""; if (/^Name\d+Row\d+$/.test(n)) document.getElementById("Hidden1").value = n.replace(/Row\d+$/, "Row0"); });
		document.addEventListener("click", function(e) { var n = e.target.id || ""; if (/^Name\d+Row0$/.test(n)) document.getElementById("Hidden1").value = n; });
		</script>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="flowFormSet_setup_main" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
		</form>
	</body>
</HTML>
