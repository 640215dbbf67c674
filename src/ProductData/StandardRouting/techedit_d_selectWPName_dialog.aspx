<%@ Page language="c#" Codebehind="techedit_d_selectWPName_dialog.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardRouting.techedit_d_selectWPName_dialog" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>工作中心选择</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset rows="40,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="techedit_d_selectWPName_top.aspx" frameBorder="0" scrolling="no">
		<frameset cols="160,*" frameSpacing="0" frameBorder="0" border="0">
			<frame id="frame_left" name="frame_left" src="techedit_d_selectWPName_left.aspx" frameBorder="0" scrolling="auto">
			<frame id="frame_main" name="frame_main" src="techedit_d_selectWPName_main.aspx?DepID=&amp;DepName=" frameBorder="0" scrolling="auto">
		</frameset>
	</frameset>
</HTML>
