<%@ Page language="c#" Codebehind="define.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.FeaturesOption.define" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>选项关系定义</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="define_top.aspx" frameBorder="0" scrolling="no">
		<frameset id="frame_body" cols="220,*" frameSpacing="2" frameBorder="1" border="2">
			<frame id="frame_left" name="frame_left" src="define_left.aspx" frameBorder="0" scrolling="auto">
			<frame id="frame_main" name="frame_main" src="define_main_color.aspx" frameBorder="0" scrolling="auto">
		</frameset>
	</frameset>
</HTML>
