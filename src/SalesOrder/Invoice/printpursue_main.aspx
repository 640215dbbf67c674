<%@ Page language="c#" Codebehind="printpursue_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Invoice.printpursue_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印追溯查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击输入框：打开选择窗口，选定后带 clickedid 回发，由服务器从 Session 取回所选的值
		function pick(url, id)
		{
			var f = document.forms["printpursue_main"];
			var done = function(r) { if (r) { f.action = "printpursue_main.aspx?clickedid=" + id; f.submit(); } };
			if (window.JSU) JSU.dialog(url, 300, 420, done);
			else if (window.showModalDialog) done(window.showModalDialog(url, window, "dialogWidth:300px;dialogHeight:420px"));
			return false;
		}
		function src() { return event.srcElement ? event.srcElement.id : ""; }
		function dblClickProductID() { return pick("../Price/public_dialog.aspx", src()); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="printpursue_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table>
				<tr><td><asp:Label id="Label2" runat="server">物料编号：</asp:Label></td><td><asp:TextBox id="txtProductID" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label4" runat="server">批号：</asp:Label></td><td><asp:TextBox id="txtBatchID" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label6" runat="server"></asp:Label></td><td></td></tr>
			</table>
		</form>
	</body>
</HTML>
