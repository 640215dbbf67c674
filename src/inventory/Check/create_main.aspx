<%@ Page language="c#" Codebehind="create_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Check.create_main" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>盘点数量录入</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		function TheForm()
		{
			return document.forms["create_main"];
		}
		// 盘点数量离开时：不是数字的标红，保存时由服务器拒绝
		function DataGridPro_onblur(name)
		{
			var e = TheForm().elements[name];
			if (e)
				e.style.backgroundColor = (e.value != "" && isNaN(e.value)) ? "pink" : "";
			return true;
		}
		// 盘点日期改了：随保存一起提交
		function DataGridPro_onchange(name)
		{
			return true;
		}
		// 双击盘点日期：记下格子，提交后由服务器打开日期选择对话框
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
		<form id="create_main" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
