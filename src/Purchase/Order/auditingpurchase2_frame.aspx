<%@ Page language="c#" Codebehind="auditingpurchase2_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Order.auditingpurchase2_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>采购订单审核（按采购订单号）</title>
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
		<form id="auditingpurchase2_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server" CssClass="MustFillItem">采购订单号从</asp:Label></TD>
					<TD><asp:TextBox id="txtOrderNum1" runat="server" Width="110px"></asp:TextBox></TD>
					<TD noWrap>至</TD>
					<TD><asp:TextBox id="txtOrderNum2" runat="server" Width="110px"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<asp:Label id="Label3" runat="server"></asp:Label><asp:Label id="Label8" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
