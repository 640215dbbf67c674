<%@ Page language="c#" Codebehind="AffairClass_user_edit.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ExamineApprove.AffairClass_user_edit" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>修改事务类别</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="AffairClass_user_edit" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="0" cellPadding="4" width="100%" border="0" style="FONT-SIZE: 9pt; MARGIN-TOP: 8px">
				<tr><td align="right" nowrap><asp:Label id="LbeClassName" runat="server">类别名称</asp:Label></td><td><asp:TextBox id="txtClassName" runat="server" Width="160px"></asp:TextBox></td></tr>
				<tr><td align="right" nowrap><asp:Label id="lbeClassDescription" runat="server">说明</asp:Label></td><td><asp:TextBox id="txtClassDescription" runat="server" Width="160px"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
