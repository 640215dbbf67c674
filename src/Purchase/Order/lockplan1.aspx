<%@ Page language="c#" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>锁定计划</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset id="frame_outside" rows="40,*,0" frameSpacing="0" frameBorder="0">
		<frame id="frame_top" name="frame_top" src="lockplan1_top.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frameset id="frame_middle" cols="*" frameSpacing="0" frameBorder="0">
			<frameset id="frame_right" rows="*,*" frameSpacing="1" frameBorder="1">
				<frame id="frame_left" name="frame_left" src="lockplan1_left.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
				<frame id="frame_main" name="frame_main" src="lockplan1_main.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
			</frameset>
		</frameset>
		<frame id="frame_hidden" name="frame_hidden" src="lockplan1_hidden.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
