<%@ Page language="c#" Codebehind="DefaultSdlHelpGenerator.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.File.DefaultSdlHelpGenerator" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>FileTreeWebService</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body MS_POSITIONING="FlowLayout">
		<form id="DefaultSdlHelpGenerator" method="post" runat="server">
			<p>个人文件柜的 Web 服务：<a href="FileTreeWebService.asmx">FileTreeWebService.asmx</a></p>
		</form>
	</body>
</HTML>
