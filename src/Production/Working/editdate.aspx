<%@ Page language="c#" Codebehind="editdate.cs" AutoEventWireup="false" Inherits="brametra.Production.Working.editdate" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>工序日期修改</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset id="frame_outside" rows="40,70,*" frameSpacing="0" frameBorder="0">
		<frame id="frame_top" name="frame_top" src="editdate_t.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frame id="frame_middle" name="frame_middle" src="editdate_m.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frame id="frame_bottom" name="frame_bottom" src="editdate_b.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
