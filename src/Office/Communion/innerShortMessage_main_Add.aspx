<%@ Page language="c#" Codebehind="innerShortMessage_main_Add.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.innerShortMessage_main_Add" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>innerShortMessage_main_Add</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="innerShortMessage_main_Add" method="post" runat="server">
			<textarea id="TEXTAREA1" runat="server"></textarea>
			<textarea id="TEXTAREA2" runat="server"></textarea>
		</form>
	</body>
</HTML>
