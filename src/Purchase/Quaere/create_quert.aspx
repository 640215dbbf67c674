<%@ Page language="c#" Codebehind="Create_quert.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Quaere.create_quert" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>筛选</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="*" frameSpacing="0" frameBorder="0">
		<frame id="frame_dialog" name="frame_dialog" src="create_quert_main.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
