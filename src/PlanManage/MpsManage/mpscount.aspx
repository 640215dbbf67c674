<%@ Page language="c#" Codebehind="mpscount.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpscount" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>MPS计算</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="30,*,0" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="mpscount_top.aspx" frameBorder="0" noResize scrolling="no">
		<frame id="frame_disp" name="frame_disp" src="mpscount_display.aspx" frameBorder="0" scrolling="auto">
		<frame id="frame_hidden" name="frame_hidden" src="mpscount_hidden.aspx" frameBorder="0" noResize scrolling="no">
	</frameset>
</HTML>
