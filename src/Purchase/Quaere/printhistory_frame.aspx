<%@ Page language="c#" Codebehind="printhistory_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Quaere.printhistory_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印交易资料</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		function src() { return window.event ? window.event.srcElement : document.activeElement; }
		// 日期框失去焦点：带上日期和框名回发，由服务器检查日期（dateonblur / dateonblurid）
		function HaveDate()
		{
			var o = src();
			if (!o || o.value == "") return;
			var f = document.forms[0];
			f.action = location.pathname + "?dateonblur=" + encodeURIComponent(o.value) + "&dateonblurid=" + o.id;
			f.submit();
		}
		// 双击选择：第一版没有把选中值放回 Session 的选择页，这里只选中框内文字，由用户输入
		function pick() { var o = src(); if (o && o.select) o.select(); }
		function SelectDate() { pick(); }
		function SelectProvider() { pick(); }
		function SelectOrderNum() { pick(); }
		function SelectSalesOrderNum() { pick(); }
		function SelectMaterial() { pick(); }
		function txtCurrencyDblClick() { pick(); }
		// 离开币别：带上 haveMoney 回发，由服务器检查币别
		function txtCurrencyOnBlur()
		{
			var o = document.getElementById("txtCurrency");
			if (!o || o.disabled || o.value == "") return;
			var f = document.forms[0];
			f.action = location.pathname + "?haveMoney=true";
			f.submit();
		}
		function queryselct() { }
		function myfocus() { }
		function MyOnKeyDown() { }
		function MyOnKeyUp() { var o = src(); if (o && isNaN(o.value)) o.value = o.value.replace(/[^0-9]/g, ""); }
		function myMouse1() { }
		function myMouse2() { }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="printhistory_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnQuery" Text="预览" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 10px">
				<TR><TD noWrap><asp:Label id="Label1" runat="server">物料编号从</asp:Label></TD><TD noWrap><asp:TextBox id="txtMaterialFrom" runat="server" Width="110px"></asp:TextBox></TD><TD noWrap><asp:Label id="Label2" runat="server">至</asp:Label></TD><TD noWrap><asp:TextBox id="txtMaterialTo" runat="server" Width="110px"></asp:TextBox></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
