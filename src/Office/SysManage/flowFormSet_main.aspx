<%@ Page language="c#" Codebehind="flowFormSet_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.flowFormSet_main" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>流程表单设置</title>
		<script language="javascript">
		function Color_OnClick(td)
		{
			document.getElementById("Hidden1").value = td.id;
			td.style.backgroundColor = "yellow";
		}
		function Color_Onblur(td) { td.style.backgroundColor = "lightblue"; }
		function DataGridPro_OnFocus(name)
		{
			document.getElementById("Hidden1").value = name.replace(/Row\d+$/, "Row0");
			return true;
		}
		</script>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="flowFormSet_main" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
		</form>
	</body>
</HTML>
