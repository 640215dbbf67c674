<%@ Page language="c#" Codebehind="create_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Price.create_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>create_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="create_main" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:TextBox id="txtQuoteID" runat="server"></asp:TextBox>
			<asp:TextBox id="txtClientID" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDeptID" runat="server"></asp:TextBox>
			<asp:TextBox id="txtQuoteDate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtSaleMan" runat="server"></asp:TextBox>
			<asp:TextBox id="txtExchange_rate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtMakeList" runat="server"></asp:TextBox>
			<asp:TextBox id="txtRemark" runat="server"></asp:TextBox>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:Label id="Label9" runat="server"></asp:Label>
			<asp:TextBox id="txtLucreName" runat="server"></asp:TextBox>
			<asp:Label id="Label12" runat="server"></asp:Label>
			<asp:Label id="Label13" runat="server"></asp:Label>
			<asp:Label id="Label14" runat="server"></asp:Label>
			<asp:TextBox id="txtAvailaDate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtState" runat="server"></asp:TextBox>
			<asp:TextBox id="txtPrefix" runat="server"></asp:TextBox>
			<asp:Label id="Label15" runat="server"></asp:Label>
			<asp:TextBox id="txtUrgeDate" runat="server"></asp:TextBox>
		</form>
	</body>
</HTML>
