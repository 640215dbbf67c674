<%@ Page language="c#" Codebehind="Default.aspx.cs" AutoEventWireup="false" Inherits="brametra._Default" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Frameset//EN">
<HTML>
	<HEAD>
		<title>和谐制造业管理软件</title>
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset id="frmMain" cols="220,*" frameSpacing="2" frameBorder="1">
		<frame id="contents" name="contents" src="Left.aspx" scrolling="auto">
		<frameset id="frmRight" rows="*,130" frameSpacing="2" frameBorder="1">
			<frame id="main" name="main" src="MainFrame.aspx" scrolling="auto">
			<frame id="detail" name="detail" src="DisplayDetail.aspx" scrolling="auto">
		</frameset>
		<noframes>
			<p>此 HTML 框架集显示多个 Web 页。若要查看此框架集，请使用支持 HTML 4.0 及更高版本的 Web 浏览器。</p>
		</noframes>
	</frameset>
</HTML>
