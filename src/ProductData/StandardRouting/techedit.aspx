<%@ Page language="c#" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>工艺路线维护</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<frameset id="frame_outside" rows="30,50,*" frameSpacing="0" frameBorder="0">
		<frame id="frame_a" name="frame_a" src="techedit_a.aspx" frameSpacing="0" frameBorder="0" scrolling="no">
		<frame id="frame_c" name="frame_c" src="techedit_c.aspx" frameSpacing="0" frameBorder="0" scrolling="no">
		<frameset cols="150,*" frameSpacing="0" frameBorder="0">
			<frame id="frame_b" name="frame_b" src="techedit_b.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
			<frameset rows="50%,*" frameSpacing="0" frameBorder="0">
				<frame id="frame_d" name="frame_d" src="techedit_d.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
				<frameset cols="34%,33%,*" frameSpacing="0" frameBorder="0">
					<frame id="frame_e" name="frame_e" src="techedit_e.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
					<frame id="frame_f" name="frame_f" src="techedit_f.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
					<frame id="frame_g" name="frame_g" src="techedit_g.aspx" frameSpacing="0" frameBorder="0" scrolling="auto">
				</frameset>
			</frameset>
		</frameset>
	</frameset>
</HTML>
