<%@ Page language="c#" Codebehind="mpsquery.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsquery" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>MPS查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="mpsquery_top.aspx" frameBorder="0" noResize scrolling="no">
		<frameset cols="260,*" frameSpacing="0" frameBorder="0" border="0">
			<frame id="frame_left" name="frame_left" src="mpsquery_left.aspx" frameBorder="0" scrolling="auto">
			<frame id="frame_right" name="frame_right" src="mpsquery_right.aspx" frameBorder="0" scrolling="auto">
		</frameset>
	</frameset>
</HTML>
