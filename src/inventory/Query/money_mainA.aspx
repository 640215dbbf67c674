<%@ Page language="c#" Codebehind="money_mainA.cs" AutoEventWireup="false" Inherits="brametra.inventory.Query.money_mainA" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>money_mainA</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="money_mainA" method="post" runat="server">
			<asp:TextBox id="TextBox12" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox3" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox5" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox11" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox2" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox10" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox7" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox1" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox9" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox4" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox6" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox8" runat="server"></asp:TextBox>
		</form>
	</body>
</HTML>
