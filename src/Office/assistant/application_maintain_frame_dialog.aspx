<%@ Page language="c#" Codebehind="application_maintain_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.application_maintain_frame_dialog" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>选择审批流程</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="application_maintain_frame_dialog" method="post" runat="server">
			<iframe id="frame_main" name="frame_main" src="application_maintain_frame.aspx<%=Request.Url.Query%>" width="100%" height="360" frameborder="0"></iframe>
		</form>
	</body>
</HTML>
