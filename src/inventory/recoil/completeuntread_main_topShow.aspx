<%@ Page language="c#" Codebehind="completeuntread_main_topShow.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.recoil.completeuntread_main_topShow" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>completeuntread_main_topShow</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="completeuntread_main_topShow" method="post" runat="server">
			<asp:TextBox id="txtReason" runat="server"></asp:TextBox>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:TextBox id="txtState" runat="server"></asp:TextBox>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:TextBox id="txtManufacturer" runat="server"></asp:TextBox>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:TextBox id="txtDate" runat="server"></asp:TextBox>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:TextBox id="txtNumber" runat="server"></asp:TextBox>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:TextBox id="txtPrefix" runat="server"></asp:TextBox>
			<asp:Label id="Label1" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
