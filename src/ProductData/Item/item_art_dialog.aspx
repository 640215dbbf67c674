<%@ Page language="c#" Codebehind="item_art_dialog.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.Item.item_art_dialog" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>工艺查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="30,*,160" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="item_art_top.aspx" frameBorder="0" scrolling="no">
		<frame id="frame_main" name="frame_main" src="item_art_frame.aspx" frameBorder="0" scrolling="auto">
		<frameset id="frame_bottom" cols="33%,34%,*" frameSpacing="2" frameBorder="1" border="2">
			<frame id="frame_left" name="frame_left" src="item_art_tool_left.aspx" frameBorder="0" scrolling="auto">
			<frame id="frame_middle" name="frame_middle" src="item_art_measure_middle.aspx" frameBorder="0" scrolling="auto">
			<frame id="frame_right" name="frame_right" src="item_art_mould_right.aspx" frameBorder="0" scrolling="auto">
		</frameset>
	</frameset>
</HTML>
