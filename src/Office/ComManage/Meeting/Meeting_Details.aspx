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
			<table cellSpacing="3" cellPadding="0" border="0">
				<tr><td noWrap>会议名称</td><td><span id="divName" runat="server"></span></td><td noWrap>会议主题</td><td><span id="divSubject" runat="server"></span></td></tr>
				<tr><td noWrap>开始时间</td><td><span id="divStartTime" runat="server"></span></td><td noWrap>结束时间</td><td><span id="divEndTime" runat="server"></span></td></tr>
				<tr><td noWrap>主 持 人</td><td><span id="divZhuchi" runat="server"></span></td><td noWrap>书 记 员</td><td><span id="divShuji" runat="server"></span></td></tr>
				<tr><td noWrap>登 记 人</td><td><span id="divDengji" runat="server"></span></td><td noWrap>登记时间</td><td><span id="divDengjiTime" runat="server"></span></td></tr>
				<tr><td noWrap>出席人员</td><td><span id="divAttendence" runat="server"></span></td><td noWrap>会议地点</td><td><span id="divAddress" runat="server"></span></td></tr>
				<tr><td noWrap vAlign="top">会议说明</td><td colSpan="3"><span id="divContent" runat="server"></span></td></tr>
			</table>
		</form>
	</body>
</HTML>
