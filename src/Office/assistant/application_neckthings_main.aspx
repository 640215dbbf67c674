<%@ Page language="c#" Codebehind="application_neckthings_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.application_neckthings_main" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>办公用品领用明细</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 点击行首的明细编号：记下该行（删行用）
		function Rows_onclick(id)
		{
			document.forms[0].elements["hiddenSelectRow"].value = id;
			document.forms[0].elements[id].style.fontWeight = "bold";
			return true;
		}
		function Rows_onblur(id)
		{
			document.forms[0].elements[id].style.fontWeight = "";
			return true;
		}
		// 双击用品名称：记下格子（hideBox），打开用品选择框，选定后回发本页（所选用品由 Session["Selectiondialog"] 带回）
		function DataGridPro_OnDblClick(id)
		{
			document.forms[0].elements["hideBox"].value = id;
			JSU.dialog("../ComManage/work_main_purchase_manage_add_main_things.aspx", 600, 400, "document.forms[0]", null);
			return false;
		}
		// 回车不提交；库存、申请数量格只留数字、小数点和负号
		function MyOnKeyDown()
		{
			var e = window.event;
			return !(e && e.keyCode == 13);
		}
		function MyOnKeyUp()
		{
			var e = window.event, t = e ? (e.srcElement || e.target) : null;
			if (t && /[^0-9.\-]/.test(t.value))
				t.value = t.value.replace(/[^0-9.\-]/g, "");
			return true;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="application_neckthings_main" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<asp:TextBox id="hiddenSelectRow" runat="server" style="DISPLAY:none"></asp:TextBox>
			<asp:TextBox id="txtSelection" runat="server" style="DISPLAY:none"></asp:TextBox>
			<asp:TextBox id="hideBox" runat="server" style="DISPLAY:none"></asp:TextBox>
			<asp:TextBox id="SelectFirstData" runat="server" style="DISPLAY:none"></asp:TextBox>
		</form>
	</body>
</HTML>
