<%@ Page language="c#" Codebehind="cancel_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Invoice.cancel_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>cancel_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击前缀：服务器打开前缀选择；点发票类型：换成下拉列表；其余栏位直接输入
		function dblClickPrefix(s) { if (document.all.txtPrefix.readOnly) return false; document.all.HiddenCommon.value = s; document.forms["cancel_main"].submit(); return false; }
		function ClickInvoiceType() { if (document.all.txtInvoiceType.readOnly) return false; var f = document.forms["cancel_main"]; f.action = "cancel_main.aspx?ClickInvoiceType=1"; f.submit(); return false; }
		function dblClickCancelDate() { return false; }
		function dblClickShipmentID() { return false; }
		function dblClickSalesOrderID() { return false; }
		function dblClickClientID() { return false; }
		function dblClickCurrency() { return false; }
		function dblClickSalesID() { return false; }
		function dblClickAreaID() { return false; }
		function dblClickDepartmentID() { return false; }
		function dblClickPayTerm() { return false; }
		function dblClickCess() { return false; }
		function dblClickDepotID() { return false; }
		function MyOnKeyDown() { }
		function MyOnKeyUp() { }
		function OnKeyDown_Date() { }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="cancel_main" method="post" runat="server">
			<input type="hidden" name="HiddenCommon" value="">
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:TextBox id="txtPrefix" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:TextBox id="txtCancelID" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:TextBox id="txtCancelDate" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:TextBox id="txtShipmentID" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:TextBox id="txtSaleOrderID" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:TextBox id="txtClientID" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:TextBox id="txtDepartmentID" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:Label id="Label9" runat="server"></asp:Label>
			<asp:TextBox id="txtAreaID" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:Label id="Label10" runat="server"></asp:Label>
			<asp:Label id="Label11" runat="server"></asp:Label>
			<asp:Label id="Label12" runat="server"></asp:Label>
			<asp:Label id="Label13" runat="server"></asp:Label>
			<asp:Label id="Label14" runat="server"></asp:Label>
			<asp:Label id="Label15" runat="server"></asp:Label>
			<asp:TextBox id="txtInvoiceID" runat="server"></asp:TextBox>
			<asp:Label id="Label16" runat="server"></asp:Label>
			<asp:TextBox id="txtDiscountRate" runat="server"></asp:TextBox>
			<asp:Label id="Label17" runat="server"></asp:Label>
			<asp:Label id="Label18" runat="server"></asp:Label>
			<asp:TextBox id="txtStatus" runat="server"></asp:TextBox>
			<asp:TextBox id="txtCurrency" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:TextBox id="txtPayTerm" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:TextBox id="txtExchangeRate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtCess" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:TextBox id="txtDepotID" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:DropDownList id="ddlInvoiceType" runat="server" AutoPostBack="True" Visible="False"><asp:ListItem Value="2">两联</asp:ListItem><asp:ListItem Value="3">三联</asp:ListItem><asp:ListItem Value="4">三联式收银机</asp:ListItem><asp:ListItem Value="5">收据</asp:ListItem></asp:DropDownList>
			<asp:Label id="Label19" runat="server"></asp:Label>
			<asp:Label id="Label20" runat="server"></asp:Label>
			<asp:TextBox id="txtRemark" runat="server"></asp:TextBox>
			<asp:Label id="Label21" runat="server"></asp:Label>
			<asp:TextBox id="txtAdvancePay" runat="server"></asp:TextBox>
			<asp:TextBox id="txtOffset" runat="server"></asp:TextBox>
			<asp:TextBox id="txtSalesID" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:TextBox id="txtInvoiceType" runat="server"></asp:TextBox>
			<asp:TextBox id="hiddenTaxSum" runat="server"></asp:TextBox>
			<asp:TextBox id="hiddenMoneySum" runat="server"></asp:TextBox>
			<asp:TextBox id="hiddenBelowNull" runat="server"></asp:TextBox>
			<asp:TextBox id="hiddenEditState" runat="server"></asp:TextBox>
		</form>
	</body>
</HTML>
