<%@ Page language="c#" Codebehind="work.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.work" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>办公用品管理</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="work_top.aspx" frameBorder="0" scrolling="auto">
		<frameset cols="160,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_left" name="frame_left" src="work_left.aspx" frameBorder="0" scrolling="auto">
		<frame id="frame_main" name="frame_main" src="work_middle.aspx" frameBorder="0" scrolling="auto">
		</frameset>
	</frameset>
</HTML>
