<%@ Page language="c#" Codebehind="editrole_main_B.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Working.editrole_main_B" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>车间任务维护</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		var submitting = false;
		function TheForm()
		{
			return document.forms["editrole_main_B"];
		}
		function SubmitTo(query)
		{
			if (submitting)
				return;
			submitting = true;
			if (query != "")
				TheForm().action = "editrole_main_B.aspx?" + query;
			TheForm().submit();
		}
		// 记下当前格子（删行、回传时用）
		function SetLocation(name)
		{
			var f = TheForm();
			if (f.elements["HiddenCommonLocation"])
				f.elements["HiddenCommonLocation"].value = name;
		}
		function DataGridPro_OnFocus(name)
		{
			SetLocation(name);
			return true;
		}
		// 点击用料、资源、备注的按钮：打开相应的对话框
		function Onclick(name)
		{
			document.getElementById("hidden1").value = name;
			SubmitTo("");
			return false;
		}
		// 点击行首格：选中该行（删行用）
		function Color_OnClick(obj)
		{
			for (var i = 0; i < obj.parentNode.parentNode.rows.length; i++)
				obj.parentNode.parentNode.rows[i].style.fontWeight = "";
			obj.parentNode.style.fontWeight = "bold";
			SetLocation(obj.id);
		}
		function Color_Onblur(obj)
		{
			obj.parentNode.style.fontWeight = "";
		}
		// 工序代号输入后：检查并带出工序名称
		function Blur(name, obj)
		{
			if (obj.value == obj.defaultValue)
				return;
			SetLocation(name);
			SubmitTo("bl=true&txt=" + encodeURIComponent(obj.value));
		}
		// 数字格修改后回传；新行的工序号只在保存或带出工序名称时随表单提交
		function Chang(name, obj)
		{
			SetLocation(name);
			if (/Row1$/.test(name))
				return;
			SubmitTo("cg=true&txt=" + encodeURIComponent(obj.value));
		}
		// 格子中按回车不提交表单
		function MyOnKeyDown()
		{
			var e = window.event;
			if (e && e.keyCode == 13)
			{
				e.returnValue = false;
				return false;
			}
			return true;
		}
		function MyOnKeyUp()
		{
			return true;
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="editrole_main_B" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<INPUT id="hidden1" type="hidden" name="hidden1" runat="server">
		</form>
	</body>
</HTML>
