<%@ Page language="c#" Codebehind="teststandard_main_downAdd.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Standard.teststandard_main_downAdd" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>teststandard_main_downAdd</title>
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
		// 数量格只接受数字、小数点和编辑键
		function KeyBoardOnKeyDown()
		{
			var e = window.event;
			if (!e)
				return true;
			var k = e.keyCode;
			return (k >= 48 && k <= 57) || (k >= 96 && k <= 105) || k == 190 || k == 110
				|| k == 8 || k == 9 || k == 13 || k == 46 || (k >= 35 && k <= 40);
		}
		function KeyBoardOnKeyUp()
		{
			return true;
		}
		function QuantityOnchange()
		{
			return true;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="teststandard_main_downAdd" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
