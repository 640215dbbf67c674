<%@ Page language="c#" Codebehind="mrpcount.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpManage.mrpcount" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>MRP计算</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="30,60,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="mrpcount_top.aspx" frameBorder="0" noResize scrolling="no">
		<frame id="frame_mid" name="frame_mid" src="mrpcount_mid.aspx" frameBorder="0" scrolling="auto">
		<frame id="frame_down" name="frame_down" src="mrpcount_down.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
