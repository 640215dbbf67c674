<%@ Page language="c#" Codebehind="trade_choose.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Query.trade_choose" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>选择业务</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<frameset rows="28,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="trade_choose_top.aspx" frameBorder="0" scrolling="no">
		<frame id="frame_main" name="frame_main" src="trade_choose_main.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
