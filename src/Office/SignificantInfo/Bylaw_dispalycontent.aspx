<%@ Page language="c#" Codebehind="Bylaw_dispalycontent.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SignificantInfo.Bylaw_dispalycontent" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>规章制度</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Bylaw_dispalycontent" method="post" runat="server">
			<h3 align="center"><asp:Label id="lbeSubject" runat="server"></asp:Label></h3>
			<table align="center" cellSpacing="4" cellPadding="0" border="0">
				<tr><td><asp:Label id="Label1" runat="server">编制人：</asp:Label></td><td><asp:Label id="LbeWriter" runat="server"></asp:Label></td>
					<td><asp:Label id="Label3" runat="server">执行时间：</asp:Label></td><td><asp:Label id="LbeTime" runat="server"></asp:Label></td>
					<td><asp:Label id="Label5" runat="server">执行部门：</asp:Label></td><td><asp:Label id="LbeDepartment" runat="server"></asp:Label></td></tr>
			</table>
			<hr>
			<asp:Label id="LbeContent" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
