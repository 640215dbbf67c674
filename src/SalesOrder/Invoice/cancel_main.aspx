<%@ Page language="c#" Codebehind="cancel_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Invoice.cancel_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>退货单表头</title>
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
			<TABLE id="tblMain" cellSpacing="1" cellPadding="1" border="0" style="FONT-SIZE: 9pt">
				<TR><TD noWrap align="right"><asp:Label id="Label2" runat="server">预设前缀</asp:Label></TD><TD><asp:TextBox id="txtPrefix" runat="server" AutoPostBack="True"></asp:TextBox></TD><TD noWrap align="right"><asp:Label id="Label1" runat="server">退货单号</asp:Label></TD><TD><asp:TextBox id="txtCancelID" runat="server" AutoPostBack="True"></asp:TextBox></TD><TD noWrap align="right"><asp:Label id="Label3" runat="server">退货日期</asp:Label></TD><TD><asp:TextBox id="txtCancelDate" runat="server" AutoPostBack="True"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label4" runat="server">出货单号</asp:Label></TD><TD><asp:TextBox id="txtShipmentID" runat="server" AutoPostBack="True"></asp:TextBox></TD><TD noWrap align="right"><asp:Label id="Label5" runat="server">销售订单号</asp:Label></TD><TD><asp:TextBox id="txtSaleOrderID" runat="server" AutoPostBack="True"></asp:TextBox></TD><TD noWrap align="right"><asp:Label id="Label6" runat="server">客户编号</asp:Label></TD><TD><asp:TextBox id="txtClientID" runat="server" AutoPostBack="True"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label10" runat="server">货币名称</asp:Label></TD><TD><asp:TextBox id="txtCurrency" runat="server" AutoPostBack="True"></asp:TextBox></TD><TD noWrap align="right"><asp:Label id="Label11" runat="server">汇率</asp:Label></TD><TD><asp:TextBox id="txtExchangeRate" runat="server"></asp:TextBox></TD><TD noWrap align="right"><asp:Label id="Label13" runat="server">税率</asp:Label></TD><TD><asp:TextBox id="txtCess" runat="server" AutoPostBack="True"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label7" runat="server">业务员</asp:Label></TD><TD><asp:TextBox id="txtSalesID" runat="server" AutoPostBack="True"></asp:TextBox></TD><TD noWrap align="right"><asp:Label id="Label8" runat="server">部门编号</asp:Label></TD><TD><asp:TextBox id="txtDepartmentID" runat="server" AutoPostBack="True"></asp:TextBox></TD><TD noWrap align="right"><asp:Label id="Label9" runat="server">地区编号</asp:Label></TD><TD><asp:TextBox id="txtAreaID" runat="server" AutoPostBack="True"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label12" runat="server">付款条件</asp:Label></TD><TD><asp:TextBox id="txtPayTerm" runat="server" AutoPostBack="True"></asp:TextBox></TD><TD noWrap align="right"><asp:Label id="Label16" runat="server">折扣率</asp:Label></TD><TD><asp:TextBox id="txtDiscountRate" runat="server"></asp:TextBox></TD><TD noWrap align="right"><asp:Label id="Label14" runat="server">退货仓库</asp:Label></TD><TD><asp:TextBox id="txtDepotID" runat="server" AutoPostBack="True"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label17" runat="server">发票类型</asp:Label></TD><TD><asp:TextBox id="txtInvoiceType" runat="server"></asp:TextBox><asp:DropDownList id="ddlInvoiceType" runat="server" AutoPostBack="True" Visible="False"><asp:ListItem Value="2">两联</asp:ListItem><asp:ListItem Value="3">三联</asp:ListItem><asp:ListItem Value="4">三联式收银机</asp:ListItem><asp:ListItem Value="5">收据</asp:ListItem></asp:DropDownList></TD><TD noWrap align="right"><asp:Label id="Label15" runat="server">发票号码</asp:Label></TD><TD><asp:TextBox id="txtInvoiceID" runat="server"></asp:TextBox></TD><TD noWrap align="right"><asp:Label id="Label18" runat="server">状态</asp:Label></TD><TD><asp:TextBox id="txtStatus" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label19" runat="server">预收款</asp:Label></TD><TD><asp:TextBox id="txtAdvancePay" runat="server"></asp:TextBox></TD><TD noWrap align="right"><asp:Label id="Label21" runat="server">冲销</asp:Label></TD><TD><asp:TextBox id="txtOffset" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label20" runat="server">备注</asp:Label></TD><TD colSpan="5"><asp:TextBox id="txtRemark" runat="server" Width="100%"></asp:TextBox></TD></TR>
			</TABLE>
			<asp:TextBox id="hiddenTaxSum" runat="server" style="DISPLAY: none"></asp:TextBox>
			<asp:TextBox id="hiddenMoneySum" runat="server" style="DISPLAY: none"></asp:TextBox>
			<asp:TextBox id="hiddenBelowNull" runat="server" style="DISPLAY: none"></asp:TextBox>
			<asp:TextBox id="hiddenEditState" runat="server" style="DISPLAY: none"></asp:TextBox>
		</form>
	</body>
</HTML>
