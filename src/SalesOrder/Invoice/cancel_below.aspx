<%@ Page language="c#" Codebehind="cancel_below.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Invoice.cancel_below" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>退货明细</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="cancel_below" method="post" runat="server">
			<asp:Label id="lblLines" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
