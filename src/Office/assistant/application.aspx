<%@ Page language="c#" Codebehind="application.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.application" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>事务申请</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="application_top.aspx" frameBorder="0" scrolling="no">
		<frameset cols="160,*" frameSpacing="0" frameBorder="0" border="0">
			<frame id="frame_left" name="frame_left" src="application_left.aspx" frameBorder="0" scrolling="auto">
			<frameset rows="24,*" frameSpacing="0" frameBorder="0" border="0">
				<frame id="frame_middle" name="frame_middle" src="application_middle.aspx" frameBorder="0" scrolling="no">
				<frame id="frame_main" name="frame_main" src="application_main.aspx" frameBorder="0" scrolling="auto">
			</frameset>
		</frameset>
	</frameset>
</HTML>
