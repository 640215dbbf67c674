<%@ Page language="c#" Codebehind="begin.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Query.begin" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>期初查询</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<frameset rows="40,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="begin_top.aspx" frameBorder="0" scrolling="no">
		<frame id="frame_main" name="frame_main" src="begin_main_number.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
