<%@ Page language="c#" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>物料档案维护</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset id="frame_outside" rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="itembase_top.aspx" frameBorder="0" scrolling="no">
		<frameset id="frame_body" cols="200,*" frameSpacing="2" frameBorder="1" border="2">
			<frame id="frame_left" name="frame_left" src="itembase_left.aspx" frameBorder="0" scrolling="auto">
			<frameset id="frame_work" rows="45%,*" frameSpacing="2" frameBorder="1" border="2">
				<frame id="frame_middle" name="frame_middle" src="itembase_middle.aspx" frameBorder="0" scrolling="auto">
				<frame id="frame_right" name="frame_right" src="item_right_edit.aspx" frameBorder="0" scrolling="auto">
			</frameset>
		</frameset>
	</frameset>
</HTML>
