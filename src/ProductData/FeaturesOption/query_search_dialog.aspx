<%@ Page language="c#" Codebehind="query_search_dialog.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.FeaturesOption.query_search_dialog" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="query_search_top.aspx" frameBorder="0" scrolling="no">
		<frame id="frame_main" name="frame_main" src="query_search_main.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
