<%@ Page language="c#" Codebehind="BoxList.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.Email.BoxList" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>内部邮件</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
	</HEAD>
	<frameset rows="30,50%,*" border="1" frameSpacing="0">
		<frame name="bar" src="ToolBar.aspx" scrolling="no" noResize>
		<frame name="main" src="<%= Request.QueryString["box"] == null ? "InBox" : Request.QueryString["box"] %>.aspx">
		<frame name="details" src="Details.aspx">
	</frameset>
</HTML>
