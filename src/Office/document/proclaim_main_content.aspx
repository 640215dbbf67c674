<%@ Page language="c#" Codebehind="proclaim_main_content.cs" AutoEventWireup="false" Inherits="brametra.Office.document.proclaim_main_content" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>公告内容</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body MS_POSITIONING="FlowLayout">
		<form id="proclaim_main_content" method="post" runat="server">
			<table width="100%">
				<tr><td><asp:Label id="Label1" runat="server">发布人</asp:Label></td><td><asp:TextBox id="txtIssuancePerson" runat="server" ReadOnly="True"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">发布时间</asp:Label></td><td><asp:TextBox id="txtIssuanceTime" runat="server" ReadOnly="True"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">标题</asp:Label></td><td><asp:TextBox id="txtTitle" runat="server" ReadOnly="True" Width="250px"></asp:TextBox></td></tr>
				<tr><td valign="top"><asp:Label id="Label4" runat="server">内容</asp:Label></td><td><asp:TextBox id="txtContent" runat="server" ReadOnly="True" TextMode="MultiLine" Rows="10" Width="250px"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
