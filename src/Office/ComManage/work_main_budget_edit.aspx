<%@ Page language="c#" Codebehind="work_main_budget_edit.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.work_main_budget_edit" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>work_main_budget_edit</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="work_main_budget_edit" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="0" cellPadding="4" border="0" style="FONT-SIZE: 9pt">
				<tr>
					<td><asp:Label id="Label1" runat="server">部门名称</asp:Label></td>
					<td><asp:TextBox id="TextBox1" runat="server" Width="120px"></asp:TextBox></td>
					<td><asp:Label id="Label2" runat="server">年月</asp:Label></td>
					<td><asp:TextBox id="TextBox2" runat="server" Width="120px"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label3" runat="server">预算金额</asp:Label></td>
					<td><asp:TextBox id="TextBox3" runat="server" Width="120px"></asp:TextBox></td>
					<td><asp:Label id="Label4" runat="server">实际领用金额</asp:Label></td>
					<td><asp:TextBox id="TextBox4" runat="server" Width="120px"></asp:TextBox></td>
				</tr>
			</table>
		</form>
	</body>
</HTML>
