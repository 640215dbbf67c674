<%@ Page language="c#" Codebehind="bomtech_c.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.bomtech_c" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>bomtech_c</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="bomtech_c" method="post" runat="server">
			<asp:TextBox id="TextBox1" runat="server"></asp:TextBox>
			<asp:Label id="Label1" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
