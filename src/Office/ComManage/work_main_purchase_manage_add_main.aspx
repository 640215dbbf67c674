<%@ Page language="c#" Codebehind="work_main_purchase_manage_add_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.work_main_purchase_manage_add_main" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>采购明细</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 点击行首的采购序号：记下该行（删行用）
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
		// 双击用品名称、采购日期：记下格子（hideBox），打开用品或日期选择框，选定后回发本页
		// （所选的值由 Session["Selectiondialog"]、Session["Date"] 带回）
		function DataGridPro_OnDblClick(id)
		{
			document.forms[0].elements["hideBox"].value = id;
			JSU.dialog("work_main_purchase_manage_add_main_things.aspx", 600, 400, "document.forms[0]", null);
			return false;
		}
		function Date_OnDblClick(id)
		{
			document.forms[0].elements["hideBox"].value = id;
			JSU.dialog("../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", 300, 250, "document.forms[0]", null);
			return false;
		}
		// 数量、单价、日期格：只收数字、"-"、编辑键
		function MyOnKeyDown()
		{
			var k = window.event ? window.event.keyCode : 0;
			return !(k >= 65 && k <= 90) || window.event.ctrlKey;
		}
		function MyOnKeyUp()
		{
			return true;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="work_main_purchase_manage_add_main" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<div style="DISPLAY:none">
				<asp:TextBox id="hiddenSelectRow" runat="server"></asp:TextBox>
				<asp:TextBox id="txtSelection" runat="server"></asp:TextBox>
				<asp:TextBox id="hideBox" runat="server"></asp:TextBox>
				<asp:TextBox id="SelectFirstData" runat="server"></asp:TextBox>
			</div>
		</form>
	</body>
</HTML>
