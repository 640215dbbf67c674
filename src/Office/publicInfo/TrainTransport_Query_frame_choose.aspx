<%@ Page language="c#" Codebehind="TrainTransport_Query_frame_choose.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.publicInfo.TrainTransport_Query_frame_choose" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>选择车站</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="TrainTransport_Query_frame_choose_top.aspx" frameBorder="0" noResize scrolling="no">
		<frame id="frame_main" name="frame_main" src="TrainTransport_Query_frame_choose_main.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
