<%@ Page language="c#" Codebehind="../income/depot_choose_dialog.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.income.depot_choose_dialog" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>仓库选择</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset rows="40,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="../income/depot_choose_top.aspx" frameBorder="0" scrolling="auto">
		<frame id="frame_main" name="frame_main" src="../income/depot_choose_main.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
