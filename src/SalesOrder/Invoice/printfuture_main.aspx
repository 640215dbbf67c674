<%@ Page language="c#" Codebehind="printfuture_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Invoice.printfuture_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印未生成发票的出货明细</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击输入框：打开选择窗口，选定后带 clickedid 回发，由服务器从 Session 取回所选的值
		function pick(url, id)
		{
			var f = document.forms["printfuture_main"];
			var done = function(r) { if (r) { f.action = "printfuture_main.aspx?clickedid=" + id; f.submit(); } };
			if (window.JSU) JSU.dialog(url, 300, 420, done);
			else if (window.showModalDialog) done(window.showModalDialog(url, window, "dialogWidth:300px;dialogHeight:420px"));
			return false;
		}
		function src() { return event.srcElement ? event.srcElement.id : ""; }
		function dblClickShipmentID() { return pick("bodNumber_choose.aspx", src()); }
		function dblClickClientID() { return pick("../Object/client_choose.aspx", src()); }
		function dblClickCurrency() { return pick("../Object/Currency_choose.aspx", src()); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="printfuture_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table>
				<tr><td><asp:Label id="Label6" runat="server">状态：</asp:Label></td><td><asp:CheckBox id="CBoxOP" runat="server" Text="未结转" Checked="True"></asp:CheckBox><asp:CheckBox id="CBoxCL" runat="server" Text="已结转" Checked="True"></asp:CheckBox></td></tr>
				<tr><td><asp:Label id="LabClientID" runat="server">客户编号：</asp:Label></td><td><asp:TextBox id="txtClientID1" runat="server"></asp:TextBox> <asp:Label id="LabClientID3" runat="server">至</asp:Label> <asp:TextBox id="txtClientID2" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">出货单号：</asp:Label></td><td><asp:TextBox id="txtShipmentID1" runat="server"></asp:TextBox> <asp:Label id="Label4" runat="server">至</asp:Label> <asp:TextBox id="txtShipmentID2" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label5" runat="server">货币：</asp:Label></td><td><asp:TextBox id="txtCurrency" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label7" runat="server">选项：</asp:Label></td><td><asp:CheckBox id="cBox1" runat="server" Text="不显示单据明细"></asp:CheckBox><asp:CheckBox id="cBox3" runat="server" Text="不显示合计"></asp:CheckBox></td></tr>
				<tr><td><asp:Label id="LabDate3" runat="server"></asp:Label></td><td><asp:Label id="Label8" runat="server"></asp:Label><asp:Label id="Label9" runat="server"></asp:Label></td></tr>
			</table>
		</form>
	</body>
</HTML>
