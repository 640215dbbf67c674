<%@ Page language="c#" Codebehind="mpsdate_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsdate_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>mpsdate_frame</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mpsdate_frame" method="post" runat="server">
			<asp:Calendar id="Calendar1" runat="server"></asp:Calendar>
		</form>
	</body>
</HTML>
