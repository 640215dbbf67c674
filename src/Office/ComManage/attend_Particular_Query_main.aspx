<%@ Page language="c#" Codebehind="attend_Particular_Query_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.attend_Particular_Query_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>attend_Particular_Query_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="attend_Particular_Query_main" method="post" runat="server">
			<table cellSpacing="3" cellPadding="0" border="0">
				<tr><td noWrap><asp:Label id="Label2" runat="server">部门</asp:Label></td><td><asp:TextBox id="TextBox2" runat="server"></asp:TextBox></td><td noWrap><asp:Label id="Label1" runat="server">姓名</asp:Label></td><td><asp:TextBox id="TextBox1" runat="server"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
