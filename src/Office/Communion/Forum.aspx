<%@ Page language="c#" Codebehind="Forum.aspx.cs" AutoEventWireup="false" Inherits="brametra.office.Communion.Forum" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>论坛</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
	</HEAD>
	<frameset rows="30,*" border="0" frameSpacing="0">
		<frame name="banner" src="Forum/Toolbar.aspx" scrolling="no" noResize>
		<frameset cols="180,*" border="1" frameSpacing="2">
			<frame name="content" src="Forum/content.aspx">
			<frame name="main" src="Forum/Main.aspx">
		</frameset>
	</frameset>
</HTML>
