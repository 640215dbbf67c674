<%@ Page language="c#" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>时格库设置</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset id="frame_outside" rows="40,*" frameSpacing="0" frameBorder="0">
		<frame id="frame01" name="frame01" src="date01.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		<frameset id="frame_inside" cols="220,*" frameSpacing="0" frameBorder="1">
			<frame id="frame02" name="frame02" src="date02.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
			<frame id="frame03" name="frame03" src="date03.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
		</frameset>
	</frameset>
</HTML>
