<%@ Page language="c#" Codebehind="completenothing.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Complete.completenothing" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>完工入库 (无订单)</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="completenothing_top.aspx" frameBorder="0" scrolling="no">
		<frameset cols="260,*" frameSpacing="2" frameBorder="1" border="2">
			<frame id="frame_left" name="frame_left" src="completenothing_left.aspx" frameBorder="0" scrolling="auto">
			<frameset rows="170,*" frameSpacing="2" frameBorder="1" border="2">
				<frame id="frame_main_top" name="frame_main_top" src="completenothing_main_topShow.aspx" frameBorder="0" scrolling="auto">
				<frame id="frame_main_down" name="frame_main_down" src="completenothing_main_downShow.aspx" frameBorder="0" scrolling="auto">
			</frameset>
		</frameset>
	</frameset>
</HTML>
