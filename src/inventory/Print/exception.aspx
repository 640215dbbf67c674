<%@ Page language="c#" Codebehind="exception.cs" AutoEventWireup="false" Inherits="brametra.Inventory.Print.exception" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>负库存统计报表</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<frameset rows="*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="main" name="main" src="exception01.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
