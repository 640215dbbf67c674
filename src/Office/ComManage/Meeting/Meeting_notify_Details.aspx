<%@ Page language="c#" Codebehind="Meeting_notify_Details.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.Meeting.Meeting_notify_Details" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>Meeting_notify_Details</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Meeting_notify_Details" method="post" runat="server">
			<span id="divDengji" runat="server"></span>
			<span id="divDengjiTime" runat="server"></span>
			<span id="divFabu" runat="server"></span>
			<span id="divTitle" runat="server"></span>
			<span id="divRange" runat="server"></span>
			<span id="divContent" runat="server"></span>
			<span id="divTime" runat="server"></span>
		</form>
	</body>
</HTML>
