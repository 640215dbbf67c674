<%@ Page language="c#" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>采购订单关闭/还原</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset id="frame_outside" rows="40,*,0" frameSpacing="0" frameBorder="0">
		<frame id="frame_top" name="frame_top" src="onofforder2_top.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frameset id="frame_middle" cols="*" frameSpacing="0" frameBorder="0">
			<frame id="main" name="main" src="onofforder2_main.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		</frameset>
		<frame id="hidden" name="hidden" src="onofforder2_hidden.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
