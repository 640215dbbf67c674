<%@ Page language="c#" Codebehind="createreturn_main_downAdd.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Adjust.createreturn_main_downAdd" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>归还单</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		function TheForm()
		{
			return document.forms["createreturn_main_downAdd"];
		}
		function SetHidden(name, value)
		{
			var f = TheForm();
			if (!f.elements[name])
			{
				var h = document.createElement("input");
				h.type = "hidden";
				h.name = name;
				f.appendChild(h);
			}
			f.elements[name].value = value;
		}
		// 双击：记下要选的内容，提交后由服务器打开选择对话框
		function TextBoxCommon_onDblClick(kind)
		{
			SetHidden("HiddenCommon", kind);
			TheForm().submit();
			return false;
		}
		function TextBoxCommon_OnDblClick(kind)
		{
			return TextBoxCommon_onDblClick(kind);
		}
		function DataGridPro_OnFocus(name)
		{
			SetHidden("HiddenCommonLocation", name);
			return true;
		}
		// 改了物料、仓库、原因码等：回传，由服务器按编号带出内容
		function DataGridPro_onchange(name)
		{
			SetHidden("HiddenCommonLocation", name);
			TheForm().submit();
			return true;
		}
		function DataGridPro_OnDblClick(name)
		{
			return TextBoxCommon_onDblClick(name);
		}
		// 点击行首格：选中该行并记下它（删行用）
		function Color_OnClick(obj)
		{
			for (var i = 0; i < obj.parentNode.parentNode.rows.length; i++)
				obj.parentNode.parentNode.rows[i].style.fontWeight = "";
			obj.parentNode.style.fontWeight = "bold";
			SetHidden("HiddenCommonLocation", obj.id);
		}
		function Color_Onblur(obj)
		{
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="createreturn_main_downAdd" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
