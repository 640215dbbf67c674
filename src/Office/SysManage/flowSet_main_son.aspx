<%@ Page language="c#" Codebehind="flowSet_main_son.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.flowSet_main_son" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>流程步骤</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_t" name="frame_t" src="flowSet_main_son_t.aspx" frameBorder="0" noResize scrolling="no">
		<frame id="frame_b" name="frame_b" src="flowSet_main_son_b.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
