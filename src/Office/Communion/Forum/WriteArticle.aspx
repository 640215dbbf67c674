<%@ Page language="c#" Codebehind="WriteArticle.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.Forum.WriteArticle" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>WriteArticle</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="WriteArticle" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:TextBox id="m_title" runat="server"></asp:TextBox>
			<asp:TextBox id="m_content" runat="server"></asp:TextBox>
			<iewc:Toolbar id="m_toolbar" runat="server" Width="100%">
			</iewc:Toolbar>
			<asp:Label id="Label2" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
