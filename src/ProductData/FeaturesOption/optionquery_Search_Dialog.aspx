<%@ Page language="c#" Codebehind="optionquery_Search_Dialog.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.FeaturesOption.optionquery_Search_Dialog" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>选项查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" cols="200,*" frameSpacing="2" frameBorder="1" border="2">
		<frame id="frame_left" name="frame_left" src="optionquery_Search_left.aspx" frameBorder="0" scrolling="auto">
		<frame id="frame_right" name="frame_right" src="optionquery_Search_Right.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
