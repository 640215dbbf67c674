<%@ Page language="c#" Codebehind="Meeting_Details.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.Meeting.Meeting_Details" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>Meeting_Details</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Meeting_Details" method="post" runat="server">
			<span id="divName" runat="server"></span>
			<span id="divSubject" runat="server"></span>
			<span id="divStartTime" runat="server"></span>
			<span id="divZhuchi" runat="server"></span>
			<span id="divShuji" runat="server"></span>
			<span id="divDengji" runat="server"></span>
			<span id="divDengjiTime" runat="server"></span>
			<span id="divContent" runat="server"></span>
			<span id="divAttendence" runat="server"></span>
			<span id="divAddress" runat="server"></span>
			<span id="divEndTime" runat="server"></span>
		</form>
	</body>
</HTML>
