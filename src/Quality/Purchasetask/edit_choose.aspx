<%@ Page language="c#" Codebehind="edit_choose.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Purchasetask.edit_choose" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>检验单选择</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="edit_choose_top.aspx" frameBorder="0" scrolling="no">
		<frame id="frame_main" name="frame_main" src="edit_choose_main.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
