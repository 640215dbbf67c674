<%@ Page language="c#" Codebehind="DetailsContent.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SignificantInfo.DetailsContent" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>重大事件</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="DetailsContent" method="post" runat="server">
			<h3 align="center"><asp:Label id="lbeSubject" runat="server"></asp:Label></h3>
			<table align="center" cellSpacing="4" cellPadding="0" border="0">
				<tr><td><asp:Label id="Label1" runat="server">记录人：</asp:Label></td><td><asp:Label id="LbeWriter" runat="server"></asp:Label></td>
					<td><asp:Label id="Label3" runat="server">发生时间：</asp:Label></td><td><asp:Label id="LbeTime" runat="server"></asp:Label></td>
					<td><asp:Label id="Label5" runat="server">密级程度：</asp:Label></td><td><asp:Label id="LbeGrade" runat="server"></asp:Label></td></tr>
			</table>
			<hr>
			<asp:Label id="LbeContent" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
