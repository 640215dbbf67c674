<%@ Page language="c#" Codebehind="bomtech.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.bomtech" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>产品结构工艺</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset rows="32,40,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_a" name="frame_a" src="bomtech_a.aspx" frameBorder="0" scrolling="auto">
		<frame id="frame_c" name="frame_c" src="bomtech_c.aspx" frameBorder="0" scrolling="auto">
		<frameset cols="40%,*" frameSpacing="0" frameBorder="0" border="0">
			<frame id="frame_d" name="frame_d" src="bomtech_d.aspx" frameBorder="0" scrolling="auto">
			<frameset rows="*,*,*" frameSpacing="0" frameBorder="0" border="0">
				<frame id="frame_e" name="frame_e" src="bomtech_e.aspx" frameBorder="0" scrolling="auto">
				<frame id="frame_f" name="frame_f" src="bomtech_f.aspx" frameBorder="0" scrolling="auto">
				<frame id="frame_g" name="frame_g" src="bomtech_g.aspx" frameBorder="0" scrolling="auto">
			</frameset>
		</frameset>
	</frameset>
</HTML>
