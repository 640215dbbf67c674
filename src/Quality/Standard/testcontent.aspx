<%@ Page language="c#" Codebehind="testcontent.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Standard.testcontent" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>检验内容维护</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="testcontent_top.aspx" frameBorder="0" scrolling="no">
		<frameset cols="220,*" frameSpacing="2" frameBorder="1" border="2">
			<frame id="frame_left" name="frame_left" src="testcontent_left.aspx" frameBorder="0" scrolling="auto">
			<frameset rows="40%,*" frameSpacing="2" frameBorder="1" border="2">
				<frame id="frame_main_top" name="frame_main_top" src="testcontent_main_topShow.aspx" frameBorder="0" scrolling="auto">
				<frame id="frame_main_down" name="frame_main_down" src="testcontent_main_downShow.aspx" frameBorder="0" scrolling="auto">
			</frameset>
		</frameset>
	</frameset>
</HTML>
