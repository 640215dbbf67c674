<%@ Page language="c#" Codebehind="counttheory.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.recoil.counttheory" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>理论耗用计算</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset rows="*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="main" name="main" src="counttheory_frame.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
