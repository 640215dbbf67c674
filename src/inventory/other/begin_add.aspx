<%@ Page language="c#" Codebehind="begin_add1.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.other.begin_add1" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<%@ Register TagPrefix="uc2" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>期初设置</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 记下进入格子时的值；物料编号、批号改了就回传，由服务器检查物料和重复
		var focusValue = "";
		function TheForm()
		{
			return document.forms["begin_add"];
		}
		function DataGridPro_OnFocus(name)
		{
			var f = TheForm();
			focusValue = f.elements[name].value;
			if (f.elements["HiddenCommonLocation"])
				f.elements["HiddenCommonLocation"].value = name;
			return true;
		}
		function DataGridPro_Onblur(name)
		{
			var f = TheForm();
			if ((name == "name0" || name == "name1") && f.elements[name].value != focusValue)
				f.submit();
			return true;
		}
		// 双击物料编号：服务器打开物料选择
		function DataGridPro_OnDblClick(name)
		{
			var f = TheForm();
			f.elements["HiddenCommon"].value = name;
			f.submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="begin_add" method="post" runat="server">
			<uc2:DataGridPro id="DataGridPro1" runat="server"></uc2:DataGridPro>
		</form>
	</body>
</HTML>
