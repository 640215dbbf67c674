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
		// 双击前缀：服务器打开前缀选择；点发票类型：换成下拉列表
		function dblClickPrefix(s) { if (document.all.txtPrefix.readOnly) return false; document.all.HiddenCommon.value = s; document.forms["cancel_main"].submit(); return false; }
		function ClickInvoiceType() { if (document.all.txtInvoiceType.readOnly) return false; var f = document.forms["cancel_main"]; f.action = "cancel_main.aspx?ClickInvoiceType=1"; f.submit(); return false; }
		// 双击其余栏位（可输入时）：打开选择窗口，选定后（返回 "SubmitForm"）回传，由服务器从 Session 取回所选的值
		function pick(url)
		{
			var t = window.event ? (event.srcElement || event.target) : null;
			if (t && t.readOnly) return false;
			JSU.dialog(url, 600, 450, function(r)
			{
				if (r == "SubmitForm")
					document.forms["cancel_main"].submit();
			});
			return false;
		}
		function dblClickCancelDate() { return pick("../../BaseInfo/CorporationInfo/calendardate_dialog.aspx"); }
		function dblClickShipmentID() { return pick("bodNumber_choose.aspx"); }
		function dblClickSalesOrderID() { return pick("salesorder_choose.aspx"); }
		function dblClickClientID() { return pick("../Object/client_choose.aspx"); }
		function dblClickCurrency() { return pick("../Object/Currency_choose.aspx"); }
		function dblClickSalesID() { return pick("../Object/personnel_choose.aspx"); }
		function dblClickAreaID() { return pick("../Object/area_choose.aspx"); }
		function dblClickDepartmentID() { return pick("../Object/branch_choose.aspx"); }
		function dblClickPayTerm() { return pick("../Order/getheringterm_choose.aspx"); }
		function dblClickCess() { return pick("../Price/cess_choose.aspx"); }
		function dblClickDepotID() { return pick("../Order/stockid_choose.aspx"); }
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
