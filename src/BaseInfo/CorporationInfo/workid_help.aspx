<%@ Page language="c#" Codebehind="workid_help.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.CorporationInfo.workid_help" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>帮助</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="help" method="post" runat="server">
			<P align="center"><asp:Label id="lblTitle" runat="server" Font-Bold="True"></asp:Label></P>
			<P><asp:Label id="lblContent" runat="server"></asp:Label></P>
		</form>
	</body>
</HTML>
