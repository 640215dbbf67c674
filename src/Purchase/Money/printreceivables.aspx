<%@ Page language="c#" Codebehind="printreceivables.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Money.printreceivables" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>打印应付款</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset rows="*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_main" name="frame_main" src="printreceivables_frame.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
