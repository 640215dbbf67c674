<%@ Page language="c#" Codebehind="salefee_add_dialog.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.SaleInfo.salefee_add_dialog" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>增加</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset rows="*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_dialog" name="frame_dialog" src="salefee_add_frame.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
