<%@ Page language="c#" Codebehind="query.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Quaere.query" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>询价查询</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="40,130,*" frameSpacing="0" frameBorder="0">
		<frame id="frame_top" name="frame_top" src="query_top.aspx" frameSpacing="0" frameBorder="0" scrolling="no">
		<frame id="middle" name="middle" src="query_middle.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frame id="main" name="main" src="query_main.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
