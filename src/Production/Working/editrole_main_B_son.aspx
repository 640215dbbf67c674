<%@ Page language="c#" Codebehind="editrole_main_B_son.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Working.editrole_main_B_son" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>工序用料</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset id="frame_outside" rows="40,85,*" frameSpacing="0" frameBorder="0">
		<frame id="frame_main_B_son_t" name="frame_main_B_son_t" src="editrole_main_B_son_t.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frame id="frame_main_B_son_m" name="frame_main_B_son_m" src="editrole_main_B_son_m.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frame id="frame_main_B_son_b" name="frame_main_B_son_b" src="editrole_main_B_son_b.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
