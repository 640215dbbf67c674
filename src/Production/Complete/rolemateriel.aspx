<%@ Page language="c#" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>工序领料</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset id="frame_outside" rows="40,*" frameSpacing="0" frameBorder="0">
		<frame id="frame_top" name="frame_top" src="rolemateriel_top.aspx" frameSpacing="0" frameBorder="0" scrolling="no" noResize>
		<frameset id="frame_body" cols="200,*" frameSpacing="0" frameBorder="1">
			<frame id="frame_left" name="frame_left" src="rolemateriel_left.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
			<frameset id="frame_right" rows="80,*" frameSpacing="0" frameBorder="0">
				<frame id="frame_main_T" name="frame_main_T" src="rolemateriel_main_T.aspx" frameSpacing="0" frameBorder="0" scrolling="no">
				<frame id="frame_main_B" name="frame_main_B" src="rolemateriel_main_B.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
			</frameset>
		</frameset>
	</frameset>
</HTML>
