<%@ Page language="c#" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>审批流程设置</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset id="frame_outside" rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="ExamineFlowSet_top.aspx" frameBorder="0" noResize scrolling="no">
		<frame id="frame_main" name="frame_main" src="ExamineFlowSet_main.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
