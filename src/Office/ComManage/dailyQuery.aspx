<%@ Page language="c#" Codebehind="dailyQuery.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.dailyQuery" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>日程安排查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="dailyQuery_top.aspx" frameBorder="0" scrolling="auto">
		<frame id="frame_main" name="frame_main" src="dailyQuery_main.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
