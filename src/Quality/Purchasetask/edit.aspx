<%@ Page language="c#" Codebehind="edit.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Purchasetask.edit" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>检验资料修改</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset rows="60,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="edit_top.aspx" frameBorder="0" scrolling="no">
		<frame id="frame_main" name="frame_main" src="edit_main.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
