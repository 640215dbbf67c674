<%@ Page language="c#" Codebehind="prefabricate_b.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.prefabricate_b" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>prefabricate_b</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="prefabricate_b" method="post" runat="server">
			<asp:TextBox id="TextBox44" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox33" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox22" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox11" runat="server"></asp:TextBox>
			<asp:TextBox id="txtPrefabricateNum" runat="server"></asp:TextBox>
			<asp:TextBox id="txtMatrixMateriel" runat="server"></asp:TextBox>
			<asp:TextBox id="txtMaterielStandard" runat="server"></asp:TextBox>
			<asp:TextBox id="txtPrefabricateName" runat="server"></asp:TextBox>
			<asp:TextBox id="txtMaterielName" runat="server"></asp:TextBox>
			<asp:TextBox id="txtMaterielSerial" runat="server"></asp:TextBox>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Literal id="Literal1" runat="server"></asp:Literal>
			<asp:TextBox id="txtProductConfigure" runat="server"></asp:TextBox>
		</form>
	</body>
</HTML>
