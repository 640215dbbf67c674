<%@ Page language="c#" Codebehind="reducecost_series.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardCost.reducecost_series" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>选择产品系列选项</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset cols="200,*" frameSpacing="0" frameBorder="1" border="1">
		<frame id="frame_left" name="frame_left" src="reducecost_series_main.aspx" frameBorder="1" scrolling="auto">
		<frame id="frame_right" name="frame_right" src="reducecost_series_right.aspx" frameBorder="1" scrolling="auto">
	</frameset>
</HTML>
