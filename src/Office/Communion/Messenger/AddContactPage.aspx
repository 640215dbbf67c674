<%@ Page language="c#" Codebehind="AddContactPage.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.Messenger.AddContactPage" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>AddContactPage</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="AddContactPage" method="post" runat="server">
			<input type="text" id="contact" name="contact" runat="server">
			<input type="button" id="next" name="next" runat="server">
			<span id="DIV1" runat="server"></span>
			<span id="DIV2" runat="server"></span>
			<input type="button" id="ok" name="ok" runat="server">
		</form>
	</body>
</HTML>
