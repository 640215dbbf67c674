<%@ Page language="c#" Codebehind="editorder.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Order.editorder" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>采购订单修改</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset id="frame_outside" rows="*,0" frameSpacing="0" frameBorder="0">
		<frameset id="frame_middle" cols="*" frameSpacing="0" frameBorder="0">
			<frame id="frame_main" name="frame_main" src="about:blank" frameSpacing="0" frameBorder="0" scrolling="auto">
		</frameset>
		<frame id="frame_hidden" name="frame_hidden" src="editorder_hidden.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
