<%@ Page language="c#" Codebehind="flowWork_mainReceive.aspx.cs" AutoEventWireup="false" Inherits="brametra.office.ComManage.flowWork_mainReceive" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>接收工作</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset rows="*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_dialog" name="frame_dialog" src="flowWork_mainReceive_main.aspx<%=Request.Url.Query%>" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
