<%@ Page language="c#" Codebehind="rolemateriel.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Query.rolemateriel" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>工序用料查询</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset id="frame_outside" rows="40,100,*" frameSpacing="0" frameBorder="0">
		<frame id="frame_t" name="frame_t" src="rolemateriel_t.aspx" frameSpacing="0" frameBorder="0" scrolling="no">
		<frame id="frame_m" name="frame_m" src="rolemateriel_m.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frame id="frame_b" name="frame_b" src="rolemateriel_b.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
