<%@ Page language="c#" Codebehind="editrole_select_producenum_son_bottom.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Working.editrole_select_producenum_son_dialog" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>选择物料</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset id="frame_outside" rows="40,*" frameSpacing="0" frameBorder="0">
		<frame id="frame_top" name="frame_top" src="editrole_select_producenum_son_top.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frame id="frame__main" name="frame__main" src="editrole_select_producenum_son.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
