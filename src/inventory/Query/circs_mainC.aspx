<%@ Page language="c#" Codebehind="circs_mainC.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Query.circs_mainC" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>仓库库存状况</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="circs_mainC" method="post" runat="server">
			<asp:TextBox id="txtDName" runat="server"></asp:TextBox>
			<asp:Label id="Label17" runat="server"></asp:Label>
			<asp:TextBox id="txtABit" runat="server"></asp:TextBox>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:TextBox id="txtDBit" runat="server"></asp:TextBox>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:TextBox id="txtRule" runat="server"></asp:TextBox>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:TextBox id="txtName" runat="server"></asp:TextBox>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:TextBox id="txtNumber" runat="server"></asp:TextBox>
			<asp:Label id="Label1" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
