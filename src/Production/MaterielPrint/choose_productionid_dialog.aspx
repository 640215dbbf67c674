<%@ Page language="c#" Codebehind="choose_productionid_dialog.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.MaterielPrint.choose_productionid_dialog" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>选择生产订单</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset rows="*" frameSpacing="0" frameBorder="0">
		<frame id="frame_main" name="frame_main" src="choose_productionid_frame.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
