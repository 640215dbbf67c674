<%@ Page language="c#" Codebehind="reworkonorder.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Order.reworkonorder" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>采购订单重工</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset id="frame_outside" rows="40,*,0" frameSpacing="0" frameBorder="0">
		<frame id="frame_top" name="frame_top" src="reworkonorder_top.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frameset id="frame_middle" cols="260,*" frameSpacing="1" frameBorder="1">
			<frame id="frame_left" name="frame_left" src="reworkonorder_left.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
			<frameset id="frame_right" rows="*,*" frameSpacing="1" frameBorder="1">
				<frame id="frame_main1" name="frame_main1" src="reworkonorder_main1.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
				<frame id="frame_main2" name="frame_main2" src="reworkonorder_main2.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
			</frameset>
		</frameset>
		<frame id="frame_hidden" name="frame_hidden" src="reworkonorder_hidden.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
