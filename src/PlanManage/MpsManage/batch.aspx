<%@ Page language="c#" Codebehind="batch.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.batch" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>MPS批量参数设置</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="batch_top.aspx" frameBorder="0" noResize scrolling="no">
		<frameset cols="300,*" frameSpacing="0" frameBorder="0" border="0">
			<frame id="frame_left" name="frame_left" src="batch_left.aspx" frameBorder="0" scrolling="auto">
			<frame id="frame_right" name="frame_right" src="batch_right.aspx" frameBorder="0" scrolling="auto">
		</frameset>
	</frameset>
</HTML>
