<%@ Page language="c#" Codebehind="lock.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Query._lock" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>加锁管理查询</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset id="frame_outside" rows="*" frameSpacing="0" frameBorder="0">
		<frame id="frame_main" name="frame_main" src="lock_frame.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
