<%@ Page language="c#" Codebehind="Approve_handle_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ExamineApprove.Approve_handle_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>审批</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset rows="300,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_main" name="frame_main" src="Approve_handle_main.aspx?<%=Request.QueryString%>" frameBorder="0" scrolling="auto">
		<frame id="frame_below" name="frame_below" src="Approve_handle_below.aspx?<%=Request.QueryString%>" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
