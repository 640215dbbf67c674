<%@ Page language="c#" Codebehind="Meeting_summary_remark.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.Meeting.Meeting_summary_remark" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>会议纪要</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="Meeting_summary_remark_top.aspx?MeetingNO=<%=Server.UrlEncode(Request["MeetingNO"])%>" frameBorder="0" scrolling="auto">
		<frame id="frame_below" name="frame_below" src="Meeting_summary_remark_below.aspx?MeetingNO=<%=Server.UrlEncode(Request["MeetingNO"])%>" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
