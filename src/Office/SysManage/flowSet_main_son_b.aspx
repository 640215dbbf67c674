<%@ Page language="c#" Codebehind="flowSet_main_son_b.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.flowSet_main_son_b" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>流程步骤</title>
		<script language="javascript">
		// 步骤表格：单击步骤编号选中该行（删除行删它）；双击经办人、可写字段打开选择对话框（服务器 ?db=true）
		function Color_OnClick(td)
		{
			document.getElementById("Hidden1").value = td.id;
			td.style.backgroundColor = "yellow";
		}
		function Color_Onblur(td) { td.style.backgroundColor = "lightblue"; }
		function DataGridPro_OnFocus(name) { return true; }
		function DBClick(row, input)
		{
			var f = document.forms["flowSet_main_son_b"];
			f.action = "flowSet_main_son_b.aspx?db=true&txtdb=" + row;
			f.submit();
		}
		</script>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="flowSet_main_son_b" method="post" runat="server">
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
