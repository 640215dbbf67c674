<%@ Page language="c#" Codebehind="application_apply.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.application_apply" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>选择申请人</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="application_apply_top.aspx" frameBorder="0" scrolling="no">
		<frame id="frame_main" name="frame_main" src="application_apply_main.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
