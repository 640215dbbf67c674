<%@ Page language="c#" Codebehind="test.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Query.test" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>采购计划执行情况(明细)</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset id="frame_outside" rows="40,60,*" frameSpacing="0" frameBorder="0">
		<frame id="frame_top" name="frame_top" src="test_top.aspx" frameSpacing="0" frameBorder="0" scrolling="no">
		<frame id="middle" name="middle" src="test_middle.aspx" frameSpacing="0" frameBorder="0" scrolling="no">
		<frame id="main" name="main" src="test_main.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
