<%@ Page language="c#" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>当前成本维护</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="30,*,230" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="costedit_top.aspx" frameBorder="0" noResize scrolling="no">
		<frame id="frame_right_up" name="frame_right_up" src="costedit_right_up.aspx?materID=" frameBorder="0" scrolling="auto">
		<frame id="frame_right_down" name="frame_right_down" src="costedit_right_down.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
