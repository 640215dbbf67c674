<%@ Page language="c#" Codebehind="queryshipment_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Invoice.queryshipment_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>出货查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击输入框：带 clickedid 回发，由服务器打开相应的选择窗口（单号按出货/退货）
		function clicked(id) { var f = document.forms["queryshipment_main"]; f.action = "queryshipment_main.aspx?clickedid=" + id; f.submit(); }
		function dblClickBodID() { clicked("txtBodID"); }
		// 其他输入框：打开选择窗口，选定后带 clickedid 回发，由服务器从 Session 取回所选的值
		function pick(url) { var id = event.srcElement ? event.srcElement.id : ""; JSU.dialog(url, 600, 450, function(r) { if (r) clicked(id); }); }
		function dblClickProductID() { pick("../Price/public_dialog.aspx"); }
		function dblClickDate() { pick("../../BaseInfo/CorporationInfo/calendardate_dialog.aspx"); }
		function dblClickClientID() { pick("../Object/client_choose.aspx"); }
		function dblClickSalesID() { pick("../Object/personnel_choose.aspx"); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="queryshipment_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%" Visible="False"></iewc:Toolbar>
			<table>
				<tr><td><asp:Label id="Label1" runat="server">查询方式：</asp:Label></td><td><asp:DropDownList id="ddlQuery" runat="server" AutoPostBack="True">
					<asp:ListItem Value="0" Selected="True">按物料</asp:ListItem>
					<asp:ListItem Value="1">按日期和业务员</asp:ListItem>
					<asp:ListItem Value="2">按日期和客户</asp:ListItem>
					<asp:ListItem Value="3">按客户</asp:ListItem>
				</asp:DropDownList></td>
				<td><asp:Label id="txtStatus" runat="server">单据种类：</asp:Label></td><td><asp:RadioButtonList id="Rbtn1" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="1" Selected="True">出货</asp:ListItem><asp:ListItem Value="2">退货</asp:ListItem></asp:RadioButtonList></td>
				<td><asp:Label id="LabBodClass" runat="server">状态：</asp:Label> <asp:CheckBox id="CBoxOP" runat="server" Text="未结转" Checked="True"></asp:CheckBox><asp:CheckBox id="CBoxCL" runat="server" Text="已结转" Checked="True"></asp:CheckBox></td></tr>
				<tr><td><asp:Label id="LabProductID" runat="server">物料编号：</asp:Label></td><td><asp:TextBox id="txtProductID" runat="server" AutoPostBack="True"></asp:TextBox></td><td><asp:Label id="LabProductName" runat="server">物料名称：</asp:Label></td><td><asp:TextBox id="txtProductName" runat="server"></asp:TextBox></td><td><asp:Label id="LabBodID" runat="server">单号：</asp:Label> <asp:TextBox id="txtBodID" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="LabDate2" runat="server" Visible="False">单据日期：</asp:Label></td><td><asp:TextBox id="txtDate2" runat="server" AutoPostBack="True" Visible="False"></asp:TextBox></td><td><asp:Label id="LabSalesID2" runat="server" Visible="False">业务员：</asp:Label></td><td><asp:TextBox id="txtSalesID2" runat="server" AutoPostBack="True" Visible="False"></asp:TextBox></td><td><asp:Label id="LabSalesName2" runat="server" Visible="False">姓名：</asp:Label> <asp:TextBox id="txtSalesName2" runat="server" Visible="False"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="LabDate3" runat="server" Visible="False">单据日期：</asp:Label></td><td><asp:TextBox id="txtDate3" runat="server" AutoPostBack="True" Visible="False"></asp:TextBox></td><td><asp:Label id="LabClientID3" runat="server" Visible="False">客户编号：</asp:Label></td><td><asp:TextBox id="txtClientID3" runat="server" AutoPostBack="True" Visible="False"></asp:TextBox></td><td><asp:Label id="LabClientName3" runat="server" Visible="False">客户名称：</asp:Label> <asp:TextBox id="txtClientName3" runat="server" Visible="False"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="LabClientID4" runat="server" Visible="False">客户编号：</asp:Label></td><td><asp:TextBox id="txtClientID4" runat="server" AutoPostBack="True" Visible="False"></asp:TextBox></td><td><asp:Label id="LabDate4" runat="server" Visible="False">单据日期：</asp:Label></td><td><asp:TextBox id="txtDate4" runat="server" AutoPostBack="True" Visible="False"></asp:TextBox></td><td><asp:Label id="LabClientName4" runat="server" Visible="False">客户名称：</asp:Label> <asp:TextBox id="txtClientName4" runat="server" Visible="False"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
