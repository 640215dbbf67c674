<%@ Page language="c#" Codebehind="meeting.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.meeting" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>会议管理</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset cols="160,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="left" name="left" src="Meeting/Meeting_left.aspx" frameBorder="0" scrolling="auto">
		<frame id="main" name="main" src="Meeting/Meeting_information.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
