<%@ Page language="c#" Codebehind="brametra.inventory.recoil.countrecoil_main.cs" AutoEventWireup="false" Inherits="brametra.inventory.recoil.countrecoil_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>countrecoil_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="countrecoil_main" method="post" runat="server">
			<asp:TextBox id="TextBox1" runat="server"></asp:TextBox>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:TextBox id="TextBox2" runat="server"></asp:TextBox>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:TextBox id="TextBox3" runat="server"></asp:TextBox>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:TextBox id="TextBox4" runat="server"></asp:TextBox>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:TextBox id="TextBox5" runat="server"></asp:TextBox>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
			</iewc:Toolbar>
		</form>
	</body>
</HTML>
