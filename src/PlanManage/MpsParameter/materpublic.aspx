<%@ Page language="c#" Codebehind="materpublic.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsParameter.materpublic" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>选择物料</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame01" name="frame01" src="materpublic01.aspx" frameBorder="0" scrolling="no">
		<frameset cols="160,*" frameSpacing="2" frameBorder="1" border="2">
			<frame id="frame02" name="frame02" src="materpublic02.aspx" frameBorder="0" scrolling="auto">
			<frame id="frame03" name="frame03" src="materpublic03.aspx" frameBorder="0" scrolling="auto">
		</frameset>
	</frameset>
</HTML>
