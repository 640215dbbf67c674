<%@ Page language="c#" Codebehind="close_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Order.close_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>close_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="close_main" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:Label id="Label9" runat="server"></asp:Label>
			<asp:Label id="Label10" runat="server"></asp:Label>
			<asp:Label id="Label11" runat="server"></asp:Label>
			<asp:TextBox id="TextBox9" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox11" runat="server"></asp:TextBox>
			<asp:Label id="Label13" runat="server"></asp:Label>
			<asp:Label id="Label14" runat="server"></asp:Label>
			<asp:Label id="Label15" runat="server"></asp:Label>
			<asp:Label id="Label16" runat="server"></asp:Label>
			<asp:Label id="Label17" runat="server"></asp:Label>
			<asp:Label id="Label18" runat="server"></asp:Label>
			<asp:Label id="Label19" runat="server"></asp:Label>
			<asp:Label id="Label20" runat="server"></asp:Label>
			<asp:Label id="Label21" runat="server"></asp:Label>
			<asp:Label id="Label22" runat="server"></asp:Label>
			<asp:Label id="Label23" runat="server"></asp:Label>
			<asp:Label id="Label24" runat="server"></asp:Label>
			<asp:TextBox id="TextBox16" runat="server"></asp:TextBox>
			<asp:DropDownList id="aDropDownList1" runat="server"></asp:DropDownList>
			<asp:TextBox id="TextBox20" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox21" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox22" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox23" runat="server"></asp:TextBox>
			<asp:TextBox id="txtPrefix" runat="server"></asp:TextBox>
			<asp:TextBox id="txtSaleOrderID" runat="server"></asp:TextBox>
			<asp:TextBox id="txtInputDate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtClientID" runat="server"></asp:TextBox>
			<asp:TextBox id="txtState" runat="server"></asp:TextBox>
			<asp:TextBox id="txtExchange_rate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtClientDocNum" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDepot" runat="server"></asp:TextBox>
			<asp:TextBox id="txtCess" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDeptID" runat="server"></asp:TextBox>
			<asp:TextBox id="txtAgio" runat="server"></asp:TextBox>
			<asp:TextBox id="txtPrepDate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtLucreName" runat="server"></asp:TextBox>
			<asp:TextBox id="txtSaleMan" runat="server"></asp:TextBox>
			<asp:TextBox id="txtFreightMode" runat="server"></asp:TextBox>
			<asp:TextBox id="txtGetheringTerm" runat="server"></asp:TextBox>
			<asp:TextBox id="txtUpperLimit" runat="server"></asp:TextBox>
			<asp:DropDownList id="ddlInvoiceType" runat="server"></asp:DropDownList>
			<asp:TextBox id="txtLowerLimit" runat="server"></asp:TextBox>
			<asp:TextBox id="txtInvoiceAddress" runat="server"></asp:TextBox>
			<asp:TextBox id="txtGoodsAddress" runat="server"></asp:TextBox>
			<asp:TextBox id="txtRemark" runat="server"></asp:TextBox>
			<asp:Label id="Label25" runat="server"></asp:Label>
			<asp:Label id="Label26" runat="server"></asp:Label>
			<asp:Label id="Label27" runat="server"></asp:Label>
			<asp:TextBox id="txtAreaID" runat="server"></asp:TextBox>
			<asp:TextBox id="txtCreditLimit" runat="server"></asp:TextBox>
			<asp:TextBox id="txtCreditBalance" runat="server"></asp:TextBox>
			<asp:TextBox id="txtMakeList" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDealTerm" runat="server"></asp:TextBox>
			<asp:Label id="Label12" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
