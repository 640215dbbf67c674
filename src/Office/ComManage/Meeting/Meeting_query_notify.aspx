<%@ Page language="c#" Codebehind="Meeting_query_notify.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.Meeting.Meeting_query_notify" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>会议通知情况</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="Meeting_query_notify_top.aspx?MeetingNO=<%=Server.UrlEncode(Request["MeetingNO"])%>" frameBorder="0" scrolling="auto">
		<frame id="frame_below" name="frame_below" src="Meeting_query_notify_below.aspx?MeetingNO=<%=Server.UrlEncode(Request["MeetingNO"])%>" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
