<%@ Page language="c#" Codebehind="flowSet.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.flowSet" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>工作流程设置</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="flowSet_top.aspx" frameBorder="0" noResize scrolling="no">
		<frame id="frame_main" name="frame_main" src="flowSet_main.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
