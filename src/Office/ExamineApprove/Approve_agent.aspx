<%@ Page language="c#" Codebehind="Approve_agent.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ExamineApprove.Approve_agent" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>审批代理人</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset rows="30,*,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="Approve_agent_top.aspx" frameBorder="0" scrolling="auto">
		<frame id="frame_main" name="frame_main" src="Approve_agent_main.aspx" frameBorder="0" scrolling="auto">
		<frame id="frame_below" name="frame_below" src="Approve_agent_below.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
