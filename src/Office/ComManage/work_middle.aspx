<%@ Page language="c#" Codebehind="work_middle.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.work_middle" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>work_middle</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="work_middle" method="post" runat="server">
			<table cellSpacing="2" cellPadding="2" border="0" style="FONT-SIZE: 9pt">
				<tr><td><asp:Label id="Label1" runat="server" Font-Bold="True">办公用品管理</asp:Label></td></tr>
				<tr><td><asp:Label id="Label2" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">请在左边的目录中选择要做的工作。</asp:Label></td></tr>
			</table>
		</form>
	</body>
</HTML>
