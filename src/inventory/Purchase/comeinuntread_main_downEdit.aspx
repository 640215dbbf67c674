<%@ Page language="c#" Codebehind="comeinuntread_main_downEdit.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Purchase.comeinuntread_main_downEdit" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>收料退回 - 单据明细</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		function TheForm()
		{
			return document.forms["comeinuntread_main_downEdit"];
		}
		function DataGridPro_OnFocus(name)
		{
			var f = TheForm();
			if (f.elements["HiddenCommonLocation"])
				f.elements["HiddenCommonLocation"].value = name;
			return true;
		}
		// 改了物料、单位、仓库、原因码等：回传，由服务器按编号带出内容
		function DataGridPro_onchange(name)
		{
			var f = TheForm();
			if (f.elements["HiddenCommonLocation"])
				f.elements["HiddenCommonLocation"].value = name;
			f.submit();
			return true;
		}
		// 双击：记下要选的格子，提交后由服务器打开选择对话框
		function DataGridPro_OnDblClick(name)
		{
			var f = TheForm();
			f.elements["HiddenCommon"].value = name;
			f.submit();
			return false;
		}
		// 点击行首格：选中该行并记下它（删行用）
		function Color_OnClick(obj)
		{
			for (var i = 0; i < obj.parentNode.parentNode.rows.length; i++)
				obj.parentNode.parentNode.rows[i].style.fontWeight = "";
			obj.parentNode.style.fontWeight = "bold";
			TheForm().elements["HiddenCommonLocation"].value = obj.id;
		}
		function Color_Onblur(obj)
		{
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="comeinuntread_main_downEdit" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
