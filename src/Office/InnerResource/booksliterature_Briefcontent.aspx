<%@ Page language="c#" Codebehind="booksliterature_Briefcontent.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.InnerResource.booksliterature_Briefcontent" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>内容简介</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="booksliterature_Briefcontent" method="post" runat="server">
			<table cellSpacing="4" cellPadding="0" border="0" width="100%">
				<tr><td>书名：<asp:Label id="LbeBookName" runat="server"></asp:Label></td></tr>
				<tr><td>作者：<asp:Label id="LbeAuthor" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="LbeContent" runat="server">内容简介：</asp:Label></td></tr>
				<tr><td><asp:TextBox id="TxtContent" runat="server" Width="440px" Height="180px" TextMode="MultiLine" ReadOnly="True"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
