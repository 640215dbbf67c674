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
			<table cellSpacing="3" cellPadding="0" border="0">
				<tr><td noWrap>通知标题</td><td colSpan="3"><span id="divTitle" runat="server"></span></td></tr>
				<tr><td noWrap>发 布 人</td><td><span id="divFabu" runat="server"></span></td><td noWrap>发布时间</td><td><span id="divTime" runat="server"></span></td></tr>
				<tr><td noWrap>通知范围</td><td colSpan="3"><span id="divRange" runat="server"></span></td></tr>
				<tr><td noWrap vAlign="top">通知说明</td><td colSpan="3"><span id="divContent" runat="server"></span></td></tr>
			</table>
			<span id="divDengji" runat="server"></span>
			<span id="divDengjiTime" runat="server"></span>
		</form>
	</body>
</HTML>
