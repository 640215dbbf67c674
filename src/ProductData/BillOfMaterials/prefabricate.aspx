<%@ Page language="c#" Codebehind="prefabricate.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.prefabricate" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>预配置物料维护</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset rows="32,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_a" name="frame_a" src="prefabricate_a.aspx" frameBorder="0" scrolling="auto">
		<frame id="frame_b" name="frame_b" src="prefabricate_b.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
