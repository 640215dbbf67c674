<%@ Page language="c#" Codebehind="inner_shortMessage.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.inner_shortMessage" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>内部短信息</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
	</HEAD>
	<frameset rows="30,*" border="0" frameSpacing="0">
		<frame name="frame_top" src="innerShortMessage_top.aspx" scrolling="no" noResize>
		<frame name="frame_main" src="innerShortMessage_main.aspx">
	</frameset>
</HTML>
