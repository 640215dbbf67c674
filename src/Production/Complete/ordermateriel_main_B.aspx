<%@ Page language="c#" Codebehind="ordermateriel_main_B.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Complete.ordermateriel_main_B" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>工序完工</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		var submitting = false;
		function SubmitTo(query)
		{
			if (submitting)
				return;
			submitting = true;
			document.forms["ordermateriel_main_B"].action = "ordermateriel_main_B.aspx?" + query;
			document.forms["ordermateriel_main_B"].submit();
		}
		function SetLocation(name)
		{
			var f = document.forms["ordermateriel_main_B"];
			if (f.elements["HiddenCommonLocation"])
				f.elements["HiddenCommonLocation"].value = name;
		}
		function DataGridPro_OnFocus(name)
		{
			document.getElementById("Hidden1").value = name;
			SetLocation(name);
			return true;
		}
		// 双击物料、仓库格：打开选择对话框
		function Onclick(name, obj)
		{
			document.getElementById("Hidden1").value = name;
			SubmitTo("db=true");
		}
		// 格子修改后回传检查
		function Chang(name, obj)
		{
			document.getElementById("Hidden1").value = name;
			SetLocation(name);
			SubmitTo("cg=true&txt=" + encodeURIComponent(obj.value));
		}
		function Color_OnClick(obj)
		{
			obj.parentNode.style.fontWeight = "bold";
			SetLocation(obj.id);
		}
		function Color_Onblur(obj)
		{
			obj.parentNode.style.fontWeight = "";
		}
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
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="ordermateriel_main_B" method="post" runat="server">
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
