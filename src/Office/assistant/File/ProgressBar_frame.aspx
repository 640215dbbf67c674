<%@ Page language="c#" Codebehind="ProgressBar_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.File.ProgressBar_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>正在上传附件</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset rows="*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_dialog" name="frame_dialog" src="ProgressBar.aspx" frameBorder="0" scrolling="no">
	</frameset>
</HTML>
