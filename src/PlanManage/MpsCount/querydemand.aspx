<%@ Page language="c#" Codebehind="querydemand.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsCount.querydemand" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>需求查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="30,160,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame01" name="frame01" src="querydemand01.aspx" frameBorder="0" noResize scrolling="no">
		<frame id="frame02" name="frame02" src="querydemand02.aspx" frameBorder="0" noResize scrolling="no">
		<frame id="frame03" name="frame03" src="querydemand03.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
