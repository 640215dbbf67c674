<%@ Page language="c#" Codebehind="SelfFile.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.SelfFile" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>个人文件柜</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="File/File_top.aspx" frameBorder="0" scrolling="no">
		<frameset cols="180,*" frameSpacing="0" frameBorder="1" border="1">
			<frame id="frame_left" name="frame_left" src="File/File_left.aspx" frameBorder="0" scrolling="auto">
			<frameset rows="*,200" frameSpacing="0" frameBorder="1" border="1">
				<frame id="frame_main" name="frame_main" src="File/File_main.aspx" frameBorder="0" scrolling="auto">
				<frame id="frame_below" name="frame_below" src="File/File_below.aspx" frameBorder="0" scrolling="auto">
			</frameset>
		</frameset>
	</frameset>
</HTML>
