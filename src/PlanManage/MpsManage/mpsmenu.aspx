<%@ Page language="c#" Codebehind="mpsmenu.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsmenu" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>确定MPS订货</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="mps_top" name="mps_top" src="mpsmenu_top.aspx" frameBorder="0" noResize scrolling="no">
		<frameset cols="220,*,*" frameSpacing="0" frameBorder="0" border="0">
			<frame id="mps_left" name="mps_left" src="mpsmenu_left.aspx" frameBorder="0" scrolling="auto">
			<frame id="mps_middle" name="mps_middle" src="mpsmenu_middle.aspx" frameBorder="0" scrolling="auto">
			<frame id="mps_right" name="mps_right" src="mpsmenu_right.aspx" frameBorder="0" scrolling="auto">
		</frameset>
	</frameset>
</HTML>
