<%@ Page language="c#" Codebehind="techedit_f_selectMeasureID_dialog.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardRouting.techedit_f_selectMeasureID_dialog" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>量具选择</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset rows="40,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="techedit_f_selectMeasureID_top.aspx" frameBorder="0" scrolling="no">
		<frameset cols="160,*" frameSpacing="0" frameBorder="0" border="0">
			<frame id="frame_left" name="frame_left" src="techedit_f_selectMeasureID_left.aspx" frameBorder="0" scrolling="auto">
			<frame id="frame_main" name="frame_main" src="techedit_f_selectMeasureID_main.aspx?MeasureID=&amp;MeasureName=" frameBorder="0" scrolling="auto">
		</frameset>
	</frameset>
</HTML>
