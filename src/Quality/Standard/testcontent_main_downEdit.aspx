<%@ Page language="c#" Codebehind="Testcontent_main_downEdit.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Standard.testcontent_main_downEdit" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>testcontent_main_downEdit</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 隐藏栏位（服务器以 RegisterHiddenField 登记）赋值，返回本页表单
		function HiddenSet(name, value)
		{
			var f = document.forms[0];
			if (f.elements[name])
				f.elements[name].value = value;
			return f;
		}
		// 点击明细格的按钮：记下格子名称，提交本页，由服务器打开明细对话框
		function DataGridPro_OnClick(name)
		{
			HiddenSet("HiddenCommon", name).submit();
			return false;
		}
		// 点击行首格：选中该行（删行用）
		function Color_OnClick(obj)
		{
			var rows = obj.parentNode.parentNode.rows;
			for (var i = 0; i < rows.length; i++)
				rows[i].style.fontWeight = "";
			obj.parentNode.style.fontWeight = "bold";
			HiddenSet("HiddenCommonLocation", obj.id);
		}
		function Color_Onblur(obj)
		{
			obj.parentNode.style.fontWeight = "";
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="testcontent_main_downEdit" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
