<%@ Page language="c#" Codebehind="revert.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Order.revert" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>还原销售订单</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset id="frame_outside" rows="40,*" frameSpacing="0" frameBorder="0">
		<frame id="frame_top" name="frame_top" src="revert_top.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frameset cols="180,*" frameSpacing="0" frameBorder="0">
			<frame id="frame_left" name="frame_left" src="revert_left.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
			<frameset rows="50%,*" frameSpacing="0" frameBorder="0">
				<frame id="frame_main" name="frame_main" src="revert_main.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
				<frame id="frame_below" name="frame_below" src="revert_below.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
			</frameset>
		</frameset>
	</frameset>
</HTML>
