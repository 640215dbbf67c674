<%@ Page language="c#" Codebehind="mpsmanage_mater_dialog.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsmanage_mater_dialog" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>物料选择</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="mater_top" name="mater_top" src="mpsmanage_mater_top.aspx" frameBorder="0" noResize scrolling="no">
		<frameset cols="200,*" frameSpacing="0" frameBorder="0" border="0">
			<frame id="mater_left" name="mater_left" src="mpsmanage_mater_left.aspx" frameBorder="0" scrolling="auto">
			<frame id="mater_right" name="mater_right" src="mpsmanage_mater_right.aspx" frameBorder="0" scrolling="auto">
		</frameset>
	</frameset>
</HTML>
