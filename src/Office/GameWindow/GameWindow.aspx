<%@ Page language="c#" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>娱乐休闲</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
	</HEAD>
	<frameset rows="30,*" border="0" frameSpacing="0">
		<frame name="frame_top" src="ToolBar.aspx" scrolling="no" noResize>
		<frameset cols="160,*" border="1" frameSpacing="0">
			<frame name="frame_left" src="treelist.aspx">
			<frame name="frame_main" src="PlayGame.aspx">
		</frameset>
	</frameset>
</HTML>
