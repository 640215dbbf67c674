<%@ Page language="c#" Codebehind="innerShortMessage_SelectPerson.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.innerShortMessage_SelectPerson" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>innerShortMessage_SelectPerson</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="innerShortMessage_SelectPerson" method="post" runat="server">
		</form>
	</body>
</HTML>
