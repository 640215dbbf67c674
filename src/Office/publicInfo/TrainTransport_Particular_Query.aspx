<%@ Page language="c#" Codebehind="TrainTransport_Particular_Query.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.publicInfo.TrainTransport_Particular_Query" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>列车时刻查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset rows="130,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="TrainTransport_Particular_Query_top.aspx" frameBorder="0" scrolling="auto">
		<frame id="frame_main" name="frame_main" src="TrainTransport_Particular_Query_main.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
