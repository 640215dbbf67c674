<%@ Page language="c#" Codebehind="queryhow.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsPrint.queryhow" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>可承诺量查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset rows="60,200,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame01" name="frame01" src="queryhow01.aspx" frameBorder="0" scrolling="auto">
		<frame id="frame02" name="frame02" src="queryhow02.aspx" frameBorder="0" scrolling="auto">
		<frame id="frame03" name="frame03" src="queryhow03.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
