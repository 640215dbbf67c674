<%@ Page language="c#" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>流水账</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<frameset rows="*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_main" name="frame_main" src="wastebook01.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
