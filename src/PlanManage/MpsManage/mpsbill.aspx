<%@ Page language="c#" Codebehind="mpsbill.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsbill" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>MPS计划单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="30,30,90,*,150" frameSpacing="0" frameBorder="0" border="0">
		<frame id="bill_top" name="bill_top" src="mpsbill_top.aspx" frameBorder="0" noResize scrolling="no">
		<frame id="bill_title" name="bill_title" src="mpsbill_title.aspx" frameBorder="0" noResize scrolling="no">
		<frame id="bill_up" name="bill_up" src="mpsbill_up.aspx" frameBorder="0" scrolling="auto">
		<frame id="bill_mid" name="bill_mid" src="mpsbill_mid.aspx" frameBorder="0" scrolling="auto">
		<frame id="bill_down" name="bill_down" src="mpsbill_down.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
