<%@ Page language="c#" Codebehind="consignment_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Carry.consignment_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>consignment_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="consignment_main" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:TextBox id="TextBox1" runat="server"></asp:TextBox>
			<asp:CheckBox id="CheckBox1" runat="server"></asp:CheckBox>
			<asp:CheckBox id="CheckBox2" runat="server"></asp:CheckBox>
		</form>
	</body>
</HTML>
