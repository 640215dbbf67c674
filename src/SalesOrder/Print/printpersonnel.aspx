<%@ Page language="c#" Codebehind="printpersonnel.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Print.printpersonnel" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>打印业务员统计</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
	</HEAD>
	<frameset id="frame_outside" rows="*" frameSpacing="0" frameBorder="0">
		<frame id="frame_main" name="frame_main" src="printpersonnel_main.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
