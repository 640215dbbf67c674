<%@ Page language="c#" Codebehind="onofforder_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Order.onofforder_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>采购订单关闭/还原</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 日期框失去焦点：带上日期和框名回发，由服务器检查日期（dateonblur / dateonblurid）
		function HaveDate()
		{
			var o = window.event ? window.event.srcElement : document.activeElement;
			if (!o || o.value == "") return;
			var f = document.forms[0];
			f.action = location.pathname + "?dateonblur=" + encodeURIComponent(o.value) + "&dateonblurid=" + o.id;
			f.submit();
		}
		// 双击选择：第一版没有把选中值放回 Session 的选择页，这里只选中框内文字，由用户输入
		function SelectDate() { var o = window.event ? window.event.srcElement : null; if (o) o.select(); }
		function SelectOrderNum() { SelectDate(); }
		function SelectSalesOrderNum() { SelectDate(); }
		function SelectProductionOrderNum() { SelectDate(); }
		function myfocus() { }
		function hover() { }
		function out() { }
		function myMouse1() { }
		function myMouse2() { }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="onofforder_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnCancel" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE cellSpacing="8" style="MARGIN: 10px">
				<TR><TD><asp:Button id="btnOrdernumStateEdit" runat="server" Text="按订单关闭/还原" Width="200px"></asp:Button></TD></TR>
				<TR><TD><asp:Button id="btnOrdernumClose" runat="server" Text="按订单行关闭/还原" Width="200px"></asp:Button></TD></TR>
				<TR><TD><asp:Button id="Button3" runat="server" Text="退出" Width="200px"></asp:Button></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
