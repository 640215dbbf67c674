<%@ Page language="c#" Codebehind="createformal_main_topShow.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Production.createformal_main_topShow" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>createformal_main_topShow</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="createformal_main_topShow" method="post" runat="server">
			<asp:TextBox id="txtMake" runat="server"></asp:TextBox>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:TextBox id="txtState" runat="server"></asp:TextBox>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:TextBox id="txtapplication" runat="server"></asp:TextBox>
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
