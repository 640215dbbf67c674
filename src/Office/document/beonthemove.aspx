<%@ Page language="c#" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>公文办理</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="beonthemove_top.aspx?action=workout" frameBorder="0" scrolling="no">
		<frameset cols="160,*" frameSpacing="0" frameBorder="0" border="0">
			<frame id="frame_left" name="frame_left" src="beonthemove_left.aspx" frameBorder="0" scrolling="auto">
			<frame id="frame_main" name="frame_main" src="beonthemove_main_workout.aspx" frameBorder="0" scrolling="auto">
		</frameset>
	</frameset>
</HTML>
