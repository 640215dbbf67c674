<%@ Page language="c#" Codebehind="rework.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Price.rework" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>报价单修改</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset rows="32,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="rework_top.aspx" frameSpacing="0" frameBorder="0" scrolling="no">
		<frameset cols="200,*" frameSpacing="0" frameBorder="1">
			<frame id="frame_left" name="frame_left" src="rework_left.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
			<frameset rows="190,*" frameSpacing="0" frameBorder="1">
				<frame id="frame_main" name="frame_main" src="rework_main.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
				<frame id="frame_below" name="frame_below" src="rework_below.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
			</frameset>
		</frameset>
	</frameset>
</HTML>
