<%@ Page language="c#" Codebehind="queryreceipt_query_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Invoice.queryreceipt_query_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>查询收款</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击输入框：打开选择窗口，选定后带 clickedid 回发，由服务器从 Session 取回所选的值
		function pick(url, id)
		{
			var f = document.forms["queryreceipt_query_frame"];
			var done = function(r) { if (r) { f.action = "queryreceipt_query_frame.aspx?clickedid=" + id; f.submit(); } };
			if (window.JSU) JSU.dialog(url, 300, 420, done);
			else if (window.showModalDialog) done(window.showModalDialog(url, window, "dialogWidth:300px;dialogHeight:420px"));
			return false;
		}
		function dblClickDate() { return pick("../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", event.srcElement ? event.srcElement.id : ""); }
		function dblClickClientID() { return pick("../Object/client_choose.aspx", event.srcElement ? event.srcElement.id : ""); }
		</script>
	</HEAD>
	<body leftMargin="10" topMargin="10" MS_POSITIONING="FlowLayout">
		<form id="queryreceipt_query_frame" method="post" runat="server">
			<asp:Label id="Label8" runat="server" Font-Bold="True">查询收款</asp:Label>
			<table>
				<tr><td colspan="2"><asp:RadioButtonList id="RadioButtonList1" runat="server" AutoPostBack="True" RepeatDirection="Horizontal"><asp:ListItem Value="0" Selected="True">按出货日期</asp:ListItem><asp:ListItem Value="1">按出货日期和客户</asp:ListItem></asp:RadioButtonList></td></tr>
				<tr><td><asp:Label id="Label1" runat="server">出货日期：</asp:Label></td><td><asp:TextBox id="txtCancelDateFrom" runat="server"></asp:TextBox> <asp:Label id="Label2" runat="server">至</asp:Label> <asp:TextBox id="txtCancelDateTo" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="LabClientIDFrom" runat="server" Visible="False">客户编号：</asp:Label></td><td><asp:TextBox id="txtClientFrom" runat="server" Visible="False"></asp:TextBox> <asp:Label id="LabClientIDTo" runat="server" Visible="False">至</asp:Label> <asp:TextBox id="txtClientTo" runat="server" Visible="False"></asp:TextBox></td></tr>
				<tr><td colspan="2"><asp:Label id="Label3" runat="server">（双击选择日期）</asp:Label></td></tr>
			</table>
			<asp:Button id="Button1" runat="server" Text="确定"></asp:Button>
			<asp:Button id="Button2" runat="server" Text="取消"></asp:Button>
		</form>
	</body>
</HTML>
