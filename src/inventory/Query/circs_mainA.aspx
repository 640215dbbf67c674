<%@ Page language="c#" Codebehind="circs_mainA.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Query.circs_mainA" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>物料库存状况</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="circs_mainA" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:TextBox id="txtNumber" runat="server"></asp:TextBox>
			<asp:TextBox id="txtName" runat="server"></asp:TextBox>
			<asp:TextBox id="txtRule" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDBit" runat="server"></asp:TextBox>
			<asp:TextBox id="txtABit" runat="server"></asp:TextBox>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:Label id="Label9" runat="server"></asp:Label>
			<asp:Label id="Label10" runat="server"></asp:Label>
			<asp:Label id="Label11" runat="server"></asp:Label>
			<asp:Label id="Label12" runat="server"></asp:Label>
			<asp:Label id="Label13" runat="server"></asp:Label>
			<asp:Label id="Label14" runat="server"></asp:Label>
			<asp:Label id="Label15" runat="server"></asp:Label>
			<asp:Label id="Label16" runat="server"></asp:Label>
			<asp:Label id="Label_Save" runat="server"></asp:Label>
			<asp:Label id="Label_About" runat="server"></asp:Label>
			<asp:Label id="Label_Can" runat="server"></asp:Label>
			<asp:Label id="Label_odd" runat="server"></asp:Label>
			<asp:Label id="Label_use" runat="server"></asp:Label>
			<asp:Label id="Label_Help" runat="server"></asp:Label>
			<asp:Label id="Label_Checked" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
