<%@ Page language="c#" Codebehind="queryinvoice_query_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Invoice.queryinvoice_query_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>查询发票</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击输入框：打开选择窗口，选定后带 clickedid 回发，由服务器从 Session 取回所选的值
		function pick(url, id)
		{
			var f = document.forms["queryinvoice_query_frame"];
			var done = function(r) { if (r) { f.action = "queryinvoice_query_frame.aspx?clickedid=" + id; f.submit(); } };
			if (window.JSU) JSU.dialog(url, 300, 420, done);
			else if (window.showModalDialog) done(window.showModalDialog(url, window, "dialogWidth:300px;dialogHeight:420px"));
			return false;
		}
		function dblClickShipmentID() { return pick("bodNumber_choose.aspx", event.srcElement ? event.srcElement.id : ""); }
		function dblClickClientID() { return pick("../Object/client_choose.aspx", event.srcElement ? event.srcElement.id : ""); }
		</script>
	</HEAD>
	<body leftMargin="10" topMargin="10" MS_POSITIONING="FlowLayout">
		<form id="queryinvoice_query_frame" method="post" runat="server">
			<asp:Label id="Label8" runat="server" Font-Bold="True">查询发票</asp:Label>
			<table>
				<tr><td><asp:Label id="Label1" runat="server">出货单号：</asp:Label></td><td><asp:TextBox id="txtShipmentID" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">客户编号：</asp:Label></td><td><asp:TextBox id="txtClientID" runat="server"></asp:TextBox></td></tr>
			</table>
			<asp:Button id="Button1" runat="server" Text="确定"></asp:Button>
			<asp:Button id="Button2" runat="server" Text="取消"></asp:Button>
		</form>
	</body>
</HTML>
