<%@ Page language="c#" Codebehind="reworkplan.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Order.reworkplan" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>重工计划</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset rows="40,*" frameSpacing="0" frameBorder="0">
		<frame id="frame_top" name="frame_top" src="reworkplan_top.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frameset cols="220,*" frameSpacing="0" frameBorder="0">
			<frame id="frame_left" name="frame_left" src="reworkplan_left.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
			<frame id="frame_main" name="frame_main" src="reworkplan_main.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		</frameset>
	</frameset>
</HTML>
