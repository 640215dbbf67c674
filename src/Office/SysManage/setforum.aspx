<%@ Page language="c#" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>论坛设置</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset id="frame_outside" rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="toolbar" name="toolbar" src="forum/Toolbar.aspx" frameBorder="0" noResize scrolling="no">
		<frameset id="frame_inside" cols="240,*" frameSpacing="2" frameBorder="1" border="2">
			<frame id="left" name="left" src="forum/left.aspx" frameBorder="0" scrolling="auto">
			<frame id="main" name="main" src="forum/main.aspx" frameBorder="0" scrolling="auto">
		</frameset>
	</frameset>
</HTML>
