<%@ Page language="c#" Codebehind="proclaimmanage_mainAdd.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.proclaimmanage_mainAdd" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>proclaimmanage_mainAdd</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="proclaimmanage_mainAdd" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:CheckBox id="CheckBox1" runat="server"></asp:CheckBox>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:TextBox id="txtIssuanceRange" runat="server"></asp:TextBox>
			<asp:TextBox id="txtTitle" runat="server"></asp:TextBox>
			<asp:TextBox id="txtInureDate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndDate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtContent" runat="server"></asp:TextBox>
		</form>
	</body>
</HTML>
