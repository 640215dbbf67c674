<%@ Page language="c#" Codebehind="money.cs" AutoEventWireup="false" Inherits="brametra.inventory.print.money" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>金额报表</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<frameset rows="*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="main" name="main" src="money_main.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
