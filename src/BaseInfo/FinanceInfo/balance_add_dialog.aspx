<%@ Page language="c#" Codebehind="balance_add_dialog.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.FinanceInfo.balance_add_dialog" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>增加结算方式</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset cols="200,*" frameSpacing="0" frameBorder="1" border="1">
		<frame id="frame_left" name="frame_left" src="balance_add_left.aspx" frameBorder="0" scrolling="auto">
		<frame id="frame_dialog" name="frame_dialog" src="balance_add_right.aspx?txtID=" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
