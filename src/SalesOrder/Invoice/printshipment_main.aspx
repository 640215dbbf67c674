<%@ Page language="c#" Codebehind="printshipment_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Invoice.printshipment_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印出货</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击输入框：打开选择窗口，选定后带 clickedid 回发，由服务器从 Session 取回所选的值
		function pick(url, id)
		{
			var f = document.forms["printshipment_main"];
			var done = function(r) { if (r) { f.action = "printshipment_main.aspx?clickedid=" + id; f.submit(); } };
			if (window.JSU) JSU.dialog(url, 300, 420, done);
			else if (window.showModalDialog) done(window.showModalDialog(url, window, "dialogWidth:300px;dialogHeight:420px"));
			return false;
		}
		function src() { return event.srcElement ? event.srcElement.id : ""; }
		function dblClickShipmentID() { return pick("bodNumber_choose.aspx", src()); }
		function dblClickDate() { return pick("../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", src()); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="printshipment_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%" Visible="False">
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:Label id="Label1" runat="server" Font-Bold="True">打印出货</asp:Label>
			<table>
				<tr><td><asp:Label id="Label2" runat="server">出货日期：</asp:Label></td><td><asp:TextBox id="txtDate1" runat="server"></asp:TextBox> <asp:Label id="Label3" runat="server">至</asp:Label> <asp:TextBox id="txtDate2" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label4" runat="server">出货单号：</asp:Label></td><td><asp:TextBox id="txtShipmentID1" runat="server"></asp:TextBox> <asp:Label id="Label5" runat="server">至</asp:Label> <asp:TextBox id="txtShipmentID2" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label6" runat="server">选项：</asp:Label></td><td><asp:CheckBox id="Cbox1" runat="server" Text="不显示单据明细"></asp:CheckBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
