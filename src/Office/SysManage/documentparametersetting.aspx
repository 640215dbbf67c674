<%@ Page language="c#" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>公文参数设置</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset id="frame_outside" rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="documentparametersetting_top.aspx?action=DocumentSort" frameBorder="0" noResize scrolling="no">
		<frameset id="frame_inside" cols="180,*" frameSpacing="2" frameBorder="1" border="2">
			<frame id="frame_left" name="frame_left" src="GameSetup/documentparametersetting_left.aspx" frameBorder="0" scrolling="auto">
			<frame id="frame_main" name="frame_main" src="documentparametersetting_main_documentsort.aspx" frameBorder="0" scrolling="auto">
		</frameset>
	</frameset>
</HTML>
