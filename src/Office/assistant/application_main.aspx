<%@ Page language="c#" Codebehind="application_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.application_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>事务申请</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="application_main" method="post" runat="server">
			<p style="FONT-SIZE:9pt">请在左边选择要申请的事务类别。</p>
		</form>
	</body>
</HTML>
