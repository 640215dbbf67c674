<%@ Page language="c#" Codebehind="create.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Quaere.create" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>询价单录入</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="40,*,0" frameSpacing="0" frameBorder="0">
		<frame id="frame_top" name="frame_top" src="create_top.aspx" frameSpacing="0" frameBorder="0" scrolling="no">
		<frameset id="frame_middle" cols="300,*" frameSpacing="1" frameBorder="1">
			<frame id="frame_left" name="frame_left" src="create_left.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
			<frame id="frame_main" name="frame_main" src="create_main.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		</frameset>
		<frame id="frame_hidden" name="frame_hidden" src="create_hidden.aspx" frameSpacing="0" frameBorder="0" scrolling="no">
	</frameset>
</HTML>
