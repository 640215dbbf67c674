<%@ Page language="c#" Codebehind="application_btnboardroom_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.application_btnboardroom_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>会议室预定情况</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset rows="30,30,*,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="application_btnboardroom_frame_top.aspx" frameBorder="0" scrolling="auto">
		<frame id="frame_middle" name="frame_middle" src="application_btnboardroom_frame_middle.aspx" frameBorder="0" scrolling="auto">
		<frame id="frame_main" name="frame_main" src="application_btnboardroom_frame_main.aspx" frameBorder="0" scrolling="auto">
		<frame id="frame_below" name="frame_below" src="application_btnboardroom_frame_below.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
