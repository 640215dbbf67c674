<%@ Page language="c#" Codebehind="ProgressBar.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.File.ProgressBar" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>正在上传附件</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<meta http-equiv="refresh" content="2">
	</HEAD>
	<body MS_POSITIONING="FlowLayout">
		<form id="ProgressBar" method="post" runat="server">
			<asp:Label id="Label5" runat="server">正在上传附件，请稍候……</asp:Label>
		</form>
	</body>
</HTML>
