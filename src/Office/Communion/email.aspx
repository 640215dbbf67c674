<%@ Page language="c#" Codebehind="email.aspx.cs" AutoEventWireup="false" Inherits="brametra.office.Communion.email" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>内部邮件</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
	</HEAD>
	<frameset rows="30,*" border="0" frameSpacing="0">
		<frame name="bar" src="Email/ToolBar.aspx" scrolling="no" noResize>
		<frameset id="leftposition" cols="150,*" border="1" frameSpacing="0">
			<frame name="list" src="Email/Main.aspx">
			<frameset rows="50%,*" border="1" frameSpacing="0">
				<frame name="main" src="Email/InBox.aspx">
				<frame name="details" src="Email/Details.aspx">
			</frameset>
		</frameset>
	</frameset>
</HTML>
