<%@ Page language="c#" Codebehind="editorder_hidden.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Order.editorder_hidden" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>editorder_hidden</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="editorder_hidden" method="post" runat="server">
		</form>
	</body>
</HTML>
