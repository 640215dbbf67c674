<%@ Page language="c#" Codebehind="cancel_query_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Invoice.cancel_query_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>cancel_query_frame</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="cancel_query_frame" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Button id="Button1" runat="server" Text="Button1"></asp:Button>
			<asp:Button id="Button2" runat="server" Text="Button2"></asp:Button>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:TextBox id="txtCancelIDTo" runat="server"></asp:TextBox>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:TextBox id="txtCancelIDFrom" runat="server"></asp:TextBox>
		</form>
	</body>
</HTML>
