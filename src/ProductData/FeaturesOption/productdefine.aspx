<%@ Page language="c#" Codebehind="productdefine.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.FeaturesOption.productdefine" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>产品特征定义</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="30,*,0" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="productdefine_top.aspx" frameBorder="0" scrolling="no">
		<frameset id="frame_body" cols="240,*" frameSpacing="2" frameBorder="1" border="2">
			<frame id="frame_left" name="frame_left" src="su_pdefine.aspx" frameBorder="0" scrolling="auto">
			<frame id="frame_main" name="frame_main" src="productdefine_main.aspx" frameBorder="0" scrolling="auto">
		</frameset>
		<frame id="frame_print" name="frame_print" src="productdefine_Print.aspx" frameBorder="0" scrolling="no">
	</frameset>
</HTML>
