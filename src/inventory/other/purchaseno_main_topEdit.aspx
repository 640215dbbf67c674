<%@ Page language="c#" Codebehind="purchaseno_main_topEdit.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.other.purchaseno_main_topEdit" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>purchaseno_main_topEdit</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="purchaseno_main_topEdit" method="post" runat="server">
			<asp:TextBox id="txtRemark" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:Label id="Label10" runat="server"></asp:Label>
			<asp:TextBox id="txtStockRow" runat="server"></asp:TextBox>
			<asp:Label id="Label9" runat="server"></asp:Label>
			<asp:TextBox id="txtStockNumber" runat="server"></asp:TextBox>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:TextBox id="txtProvider" runat="server"></asp:TextBox>
			<asp:TextBox id="txtGroup" runat="server"></asp:TextBox>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:TextBox id="txtHaveDate" runat="server"></asp:TextBox>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:TextBox id="txtGoods" runat="server"></asp:TextBox>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:TextBox id="txtCheckDate" runat="server"></asp:TextBox>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:TextBox id="txtCheckRow" runat="server"></asp:TextBox>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:TextBox id="txtCheckNumber" runat="server"></asp:TextBox>
			<asp:Label id="Label1" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
