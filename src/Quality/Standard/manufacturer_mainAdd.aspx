<%@ Page language="c#" Codebehind="manufacturer_mainAdd.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Standard.manufacturer_mainAdd" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>manufacturer_mainAdd</title>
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
		// 双击编号格：记下格子名称，提交本页，由服务器打开选择对话框
		function DataGridPro_OnDblClick(name)
		{
			HiddenSet("HiddenCommon", name).submit();
			return false;
		}
		// 格子获得焦点：记下当前格子
		function DataGridPro_OnFocus(name)
		{
			HiddenSet("HiddenCommonLocation", name);
			return true;
		}
		// 编号格修改后：记下格子，提交本页，由服务器带出名称
		function DataGridPro_Onblur(name)
		{
			var o = document.forms[0].elements[name];
			if (o && o.value == o.defaultValue)
				return true;
			HiddenSet("HiddenCommonLocation", name).submit();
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
		// 检验状态格获得焦点：记下当前格子，选中原值（应检或免检）以便改写
		function DataGridPro_OnFocus_1(name)
		{
			HiddenSet("HiddenCommonLocation", name);
			var o = document.forms[0].elements[name];
			if (o && o.select)
				o.select();
			return true;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="manufacturer_mainAdd" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
