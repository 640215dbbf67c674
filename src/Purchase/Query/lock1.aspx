<%@ Page language="c#" Codebehind="lock1.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Query.lock1" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>加锁管理查询(按销售订单)</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset id="frame_outside" rows="40,*" frameSpacing="0" frameBorder="0">
		<frame id="frame_top" name="frame_top" src="lock1_top.aspx" frameSpacing="0" frameBorder="0" scrolling="no">
		<frameset id="frame_middle" cols="30%,*" frameSpacing="1" frameBorder="1">
			<frame id="frame_left" name="frame_left" src="lock1_left.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
			<frame id="frame_main" name="frame_main" src="lock1_main.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		</frameset>
	</frameset>
</HTML>
