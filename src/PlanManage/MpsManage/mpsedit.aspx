<%@ Page language="c#" Codebehind="mpsedit.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsedit" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>确定MPS计划</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="edit_top" name="edit_top" src="mpsedit_top.aspx" frameBorder="0" noResize scrolling="no">
		<frameset cols="260,*" frameSpacing="0" frameBorder="0" border="0">
			<frame id="edit_left" name="edit_left" src="mpsedit_leftnew.aspx" frameBorder="0" scrolling="auto">
			<frame id="edit_right" name="edit_right" src="mpsedit_rightnew.aspx" frameBorder="0" scrolling="auto">
		</frameset>
	</frameset>
</HTML>
