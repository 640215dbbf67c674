<%@ Page language="c#" Codebehind="application_btnboardroom_frame_middle.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.application_btnboardroom_frame_middle" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>会议室预定情况</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="application_btnboardroom_frame_middle" method="post" runat="server">
			<div id="DIV1" runat="server" style="FONT-SIZE:9pt"></div>
		</form>
	</body>
</HTML>
