<%@ Page language="c#" Codebehind="subject_subjecttype_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.FinanceInfo.subject_subjecttype_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>选择核算科目</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="subject_subjecttype_frame" method="post" runat="server">
			<asp:ListBox id="lstSubject" runat="server" Width="100%" Height="260px" AutoPostBack="True"></asp:ListBox>
		</form>
	</body>
</HTML>
