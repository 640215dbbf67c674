<%@ Page language="c#" Codebehind="equipments.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.EquipmentInfo.equipments" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>生产设备维护</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="equipments_top.aspx" frameBorder="0" noResize scrolling="no">
		<frameset id="frame_inside" cols="220,*" frameSpacing="2" frameBorder="1" border="2">
			<frame id="frame_left" name="frame_left" src="equipments_left.aspx" frameBorder="0" scrolling="auto">
			<frame id="frame_main" name="frame_main" src="equipments_main.aspx" frameBorder="0" scrolling="auto">
		</frameset>
	</frameset>
</HTML>
