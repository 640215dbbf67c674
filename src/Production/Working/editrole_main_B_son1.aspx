<%@ Page language="c#" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>工序资源</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset id="frame_outside" rows="40,*" frameSpacing="0" frameBorder="0">
		<frame id="frame_main_B_son1_t" name="frame_main_B_son1_t" src="editrole_main_B_son1_t.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frame id="frame_main_B_son1_b" name="frame_main_B_son1_b" src="editrole_main_B_son1_b.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
