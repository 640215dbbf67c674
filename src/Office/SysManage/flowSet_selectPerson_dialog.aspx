<%@ Page language="c#" Codebehind="flowSet_selectPerson_dialog.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.flowSet_selectPerson_dialog" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>选择经办人</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<frameset rows="*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="main" name="main" src="flowSet_selectPerson.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
