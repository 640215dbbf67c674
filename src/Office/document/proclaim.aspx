<%@ Page language="c#" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>公告通知浏览</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset rows="60,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="proclaim_top.aspx" frameBorder="0" scrolling="no">
		<frame id="frame_main" name="frame_main" src="proclaim_main.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
