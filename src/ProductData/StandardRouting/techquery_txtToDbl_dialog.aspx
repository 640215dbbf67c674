<%@ Page language="c#" Codebehind="techquery_txtToDbl_dialog.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardRouting.techquery_txtToDbl_dialog" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>物料选择</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="techquery_txtToDbl_top.aspx" frameBorder="0" scrolling="no">
		<frameset cols="180,*" frameSpacing="0" frameBorder="0" border="0">
			<frame id="frame_left" name="frame_left" src="techquery_txtToDbl_frame.aspx" frameBorder="0" scrolling="auto">
			<frame id="frame_main" name="frame_main" src="techquery_txtToDblData_frame.aspx" frameBorder="0" scrolling="auto">
		</frameset>
	</frameset>
</HTML>
