<%@ Page language="c#" Codebehind="stock_choose1.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Purchasetask.stock_choose1" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>收料单选择</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset rows="80,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="stock_choose1_top.aspx" frameBorder="0" scrolling="no">
		<frame id="frame_main" name="frame_main" src="stock_choose1_main.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
