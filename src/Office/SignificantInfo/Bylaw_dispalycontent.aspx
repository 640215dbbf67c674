<%@ Page language="c#" Codebehind="Bylaw_dispalycontent.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SignificantInfo.Bylaw_dispalycontent" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>Bylaw_dispalycontent</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Bylaw_dispalycontent" method="post" runat="server">
			<asp:Label id="lbeSubject" runat="server"></asp:Label>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="LbeWriter" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="LbeTime" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="LbeContent" runat="server"></asp:Label>
			<asp:Label id="LbeDepartment" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
