<%@ Page language="c#" Codebehind="shipment_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Invoice.shipment_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>出货单表头</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="shipment_main" method="post" runat="server">
			<TABLE id="tblMain" cellSpacing="1" cellPadding="1" border="0" style="FONT-SIZE: 9pt">
				<TR><TD noWrap align="right">预设前缀</TD><TD><asp:TextBox id="txtPrefix" runat="server"></asp:TextBox></TD><TD noWrap align="right">出货单号</TD><TD><asp:TextBox id="txtShipmentID" runat="server"></asp:TextBox></TD><TD noWrap align="right">单据日期</TD><TD><asp:TextBox id="txtDate" runat="server"></asp:TextBox></TD><TD noWrap align="right">状态</TD><TD><asp:TextBox id="txtState" runat="server" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right">客户编号</TD><TD><asp:TextBox id="txtClientID" runat="server"></asp:TextBox></TD><TD noWrap align="right">销售订单号</TD><TD><asp:TextBox id="txtSaleOrderID" runat="server"></asp:TextBox></TD><TD noWrap align="right">销售类型</TD><TD><asp:TextBox id="txtSaleType" runat="server"></asp:TextBox></TD><TD noWrap align="right">出货仓库</TD><TD><asp:TextBox id="txtDepot" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right">货币名称</TD><TD><asp:TextBox id="txtCurrency" runat="server"></asp:TextBox></TD><TD noWrap align="right">汇率</TD><TD><asp:TextBox id="txtExchangeRate" runat="server"></asp:TextBox></TD><TD noWrap align="right">税率</TD><TD><asp:TextBox id="txtCess" runat="server"></asp:TextBox></TD><TD noWrap align="right">折扣率</TD><TD><asp:TextBox id="txtAgio" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right">业务员</TD><TD><asp:TextBox id="txtSalesman" runat="server"></asp:TextBox></TD><TD noWrap align="right">发票号码</TD><TD><asp:TextBox id="txtInvoiceID" runat="server"></asp:TextBox></TD><TD noWrap align="right">金额合计</TD><TD><asp:TextBox id="txtSum" runat="server" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD><TD noWrap align="right">制单人</TD><TD><asp:TextBox id="txtMakeList" runat="server" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
