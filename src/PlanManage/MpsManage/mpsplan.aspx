<%@ Page language="c#" AutoEventWireup="false" Inherits="System.Web.UI.Page" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>主生产计划浏览</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="plan_top" name="plan_top" src="mpsplan_top.aspx" frameBorder="0" noResize scrolling="no">
		<frameset cols="260,*" frameSpacing="0" frameBorder="0" border="0">
			<frame id="plan_left" name="plan_left" src="mpsplan_left.aspx" frameBorder="0" scrolling="auto">
			<frame id="plan_right" name="plan_right" src="mpsplan_right.aspx" frameBorder="0" scrolling="auto">
		</frameset>
	</frameset>
</HTML>
