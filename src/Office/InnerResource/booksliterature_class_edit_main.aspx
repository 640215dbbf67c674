<%@ Page language="c#" Codebehind="booksliterature_class_edit_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.InnerResource.booksliterature_class_edit_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>修改图书类别</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="booksliterature_class_edit_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 12px">
				<tr><td><asp:Label id="Label1" runat="server">图书类别</asp:Label></td><td><asp:TextBox id="txtClassName" runat="server" Width="140px" MaxLength="50"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
