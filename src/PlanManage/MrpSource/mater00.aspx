<%@ Page language="c#" Codebehind="mater00.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpSource.mater00" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>物料选择</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset id="frame_outside" cols="220,*" frameSpacing="0" frameBorder="1">
		<frame id="frame_left" name="frame_left" src="mater01.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frame id="frame_right" name="frame_right" src="mater02.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
