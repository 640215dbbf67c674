<%@ Page language="c#" Codebehind="Print.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ExamineApprove.Print" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>打印事务登记</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset rows="*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_main" name="frame_main" src="Print_main.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
