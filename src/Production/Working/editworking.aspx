<%@ Page language="c#" Codebehind="editworking.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Working.editworking" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>任务关系维护</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset id="frame_outside" rows="40,45,*" frameSpacing="0" frameBorder="0">
		<frame id="editworking_t" name="editworking_t" src="editworking_t.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frame id="editworking_m" name="editworking_m" src="editworking_m.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frame id="editworking_b" name="editworking_b" src="editworking_b.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
