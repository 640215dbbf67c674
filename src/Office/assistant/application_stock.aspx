<%@ Page language="c#" Codebehind="application_stock.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.application_stock" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>办公用品采购</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset rows="150,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="application_stock_top.aspx<%=Request.Url.Query%>" frameBorder="0" scrolling="auto">
		<frame id="frame_main" name="frame_main" src="application_stock_main.aspx<%=Request.Url.Query%>" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
