<%@ Page language="c#" Codebehind="Details.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.Email.Details" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>Details</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Details" method="post" runat="server">
			<asp:Label id="Lbesender" runat="server"></asp:Label>
			<asp:Label id="Lbereceiver" runat="server"></asp:Label>
			<asp:TextBox id="txtContent" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:Label id="Lbesubject" runat="server"></asp:Label>
			<span id="divAnnex" runat="server"></span>
		</form>
	</body>
</HTML>
