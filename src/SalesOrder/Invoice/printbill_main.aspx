<%@ Page language="c#" Codebehind="printbill_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Invoice.printbill_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印出货单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击输入框：打开选择窗口，选定后带 clickedid 回发，由服务器从 Session 取回所选的值
		function pick(url, id)
		{
			var f = document.forms["printbill_main"];
			var done = function(r) { if (r) { f.action = "printbill_main.aspx?clickedid=" + id; f.submit(); } };
			if (window.JSU) JSU.dialog(url, 300, 420, done);
			else if (window.showModalDialog) done(window.showModalDialog(url, window, "dialogWidth:300px;dialogHeight:420px"));
			return false;
		}
		function src() { return event.srcElement ? event.srcElement.id : ""; }
		function dblClickBodID() { var f = document.forms["printbill_main"]; f.action = "printbill_main.aspx?clickedid=" + src(); f.submit(); return false; }
		function dblClickDate() { return pick("../../BaseInfo/CorporationInfo/calendardate_dialog.aspx", src()); }
		function dblClickClientID() { return pick("../Object/client_choose.aspx", src()); }
		function dblClickSalesID() { return pick("../Object/personnel_choose.aspx", src()); }
		function dblClickCurrency() { return pick("../Object/Currency_choose.aspx", src()); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="printbill_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table>
				<tr><td><asp:Label id="Label1" runat="server">打印方式：</asp:Label></td><td><asp:DropDownList id="ddlPrint" runat="server" AutoPostBack="True"><asp:ListItem Value="0" Selected="True">按客户</asp:ListItem><asp:ListItem Value="1">按业务员</asp:ListItem><asp:ListItem Value="2">按单据编号</asp:ListItem></asp:DropDownList></td></tr>
				<tr><td><asp:Label id="Label6" runat="server">单据种类：</asp:Label></td><td><asp:RadioButtonList id="Rbtn1" runat="server" RepeatDirection="Horizontal" AutoPostBack="False"><asp:ListItem Value="1" Selected="True">出货</asp:ListItem><asp:ListItem Value="2">退货</asp:ListItem></asp:RadioButtonList></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">状态：</asp:Label></td><td><asp:CheckBox id="CBoxOP" runat="server" Text="未结转" Checked="True"></asp:CheckBox><asp:CheckBox id="CBoxCL" runat="server" Text="已结转" Checked="True"></asp:CheckBox></td></tr>
				<tr><td><asp:Label id="LabClientID" runat="server">客户编号：</asp:Label></td><td><asp:TextBox id="txtClientID1" runat="server"></asp:TextBox> 至 <asp:TextBox id="txtClientID2" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="LabSalesID" runat="server" Visible="False">业务员编号：</asp:Label></td><td><asp:TextBox id="txtSalesID1" runat="server" Visible="False"></asp:TextBox> <asp:TextBox id="txtSalesID2" runat="server" Visible="False"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="LabBodID" runat="server" Visible="False">单据编号：</asp:Label></td><td><asp:TextBox id="txtBodID1" runat="server" Visible="False"></asp:TextBox> <asp:TextBox id="txtBodID2" runat="server" Visible="False"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="LabDate3" runat="server">单据日期：</asp:Label></td><td><asp:TextBox id="txtDateFrom" runat="server"></asp:TextBox> <asp:Label id="Label4" runat="server">至</asp:Label> <asp:TextBox id="txtDateTo" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label5" runat="server">货币：</asp:Label></td><td><asp:TextBox id="txtCurrency" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label9" runat="server">选项：</asp:Label></td><td><asp:CheckBox id="cBox1" runat="server" Text="不显示单据明细"></asp:CheckBox><asp:CheckBox id="cBox3" runat="server" Text="不显示合计"></asp:CheckBox></td></tr>
				<tr><td><asp:Label id="Lable7" runat="server"></asp:Label></td><td><asp:Label id="Label7" runat="server"></asp:Label><asp:Label id="Label8" runat="server"></asp:Label></td></tr>
			</table>
		</form>
	</body>
</HTML>
