<%@ Page language="c#" Codebehind="bomedit.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.bomedit" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>产品结构维护</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset rows="32,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="bomedit_top.aspx" frameBorder="0" scrolling="auto">
		<frameset cols="0,*" id="leftposition" frameSpacing="0" frameBorder="0" border="0">
			<frame id="frame_left" name="frame_left" src="bomedit_left.aspx" frameBorder="0" scrolling="auto">
			<frameset rows="40%,*" frameSpacing="0" frameBorder="0" border="0">
				<frame id="frame_main1" name="frame_main1" src="bomedit_main1.aspx" frameBorder="0" scrolling="auto">
				<frame id="frame_main2" name="frame_main2" src="bomedit_main2.aspx" frameBorder="0" scrolling="auto">
			</frameset>
		</frameset>
	</frameset>
</HTML>
