<%@ Page language="c#" Codebehind="spread.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.BomPlan.spread" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>BOM展开</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset id="frame_outside" rows="130,*,0,0,0" frameSpacing="0" frameBorder="0">
		<frame id="frame01" name="frame01" src="spread01.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frame id="frame06" name="frame06" src="spread06.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frame id="frame02" name="frame02" src="spread02.aspx" frameSpacing="0" frameBorder="0" scrolling="no">
		<frame id="frame03" name="frame03" src="spread03.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frame id="frame05" name="frame05" src="spread05.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
