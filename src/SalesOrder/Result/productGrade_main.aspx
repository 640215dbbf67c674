<%@ Page language="c#" Codebehind="productGrade_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Result.productGrade_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>productGrade_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="productGrade_main" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:TextBox id="txtProductID" runat="server"></asp:TextBox>
			<asp:TextBox id="txtYear" runat="server"></asp:TextBox>
			<asp:TextBox id="txtProductName" runat="server"></asp:TextBox>
		</form>
	</body>
</HTML>
