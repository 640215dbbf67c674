<%@ Page language="c#" Codebehind="publicframe.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsCount.publicframe" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>计划单号选择</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="*,0" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_main" name="frame_main" src="publicframe01.aspx" frameBorder="0" scrolling="auto">
		<frame id="frame_bottom" name="frame_bottom" src="publicframe02.aspx" frameBorder="0" noResize scrolling="no">
	</frameset>
</HTML>
