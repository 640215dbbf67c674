<%@ Page language="c#" Codebehind="auditing.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Order.auditing" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>生产订单审核</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset rows="40,*" frameSpacing="0" frameBorder="0">
		<frame id="frame_top" name="frame_top" src="auditing_top.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frame id="frame_main" name="frame_main" src="auditing_main.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
