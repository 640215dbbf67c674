<%@ Page language="c#" Codebehind="Main_Setting_main_add.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.Main_Setting_main_add" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>审批点</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Main_Setting_main_add" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave1" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnQuit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:Label id="Label11" runat="server"></asp:Label>
			<table cellSpacing="0" cellPadding="3" width="100%" border="0" style="FONT-SIZE: 9pt">
				<tr><td align="right" nowrap><asp:Label id="Label1" runat="server">审批点名称</asp:Label></td><td><asp:TextBox id="TextBox1" runat="server" Width="200px"></asp:TextBox></td></tr>
				<tr><td align="right" nowrap><asp:Label id="Label2" runat="server">不同意转到</asp:Label></td><td><asp:DropDownList id="Examine1" runat="server" Width="200px"><asp:ListItem Value=""></asp:ListItem></asp:DropDownList></td></tr>
				<tr><td align="right" nowrap><asp:Label id="Label3" runat="server">上一审批点</asp:Label></td><td><asp:DropDownList id="Examine2" runat="server" Width="200px"><asp:ListItem Value=""></asp:ListItem></asp:DropDownList></td></tr>
				<tr><td align="right" nowrap><asp:Label id="Label4" runat="server">流程入口</asp:Label></td><td><asp:RadioButtonList id="RadioButtonList4" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="0">非入口</asp:ListItem><asp:ListItem Value="1">入口</asp:ListItem></asp:RadioButtonList></td></tr>
				<tr><td align="right" nowrap><asp:Label id="Label5" runat="server">直接进入本审批点条件</asp:Label></td><td><textarea id="Qualification" runat="server" style="WIDTH: 360px; HEIGHT: 48px"></textarea></td></tr>
				<tr><td align="right" nowrap><asp:Label id="Label6" runat="server">审批职位</asp:Label></td><td><textarea id="Position" runat="server" style="WIDTH: 360px; HEIGHT: 48px"></textarea></td></tr>
				<tr><td align="right" nowrap><asp:Label id="Label7" runat="server">部门审批</asp:Label></td><td><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="0">否</asp:ListItem><asp:ListItem Value="1">是</asp:ListItem></asp:RadioButtonList></td></tr>
				<tr><td align="right" nowrap><asp:Label id="Label8" runat="server">审批权限</asp:Label></td><td><asp:RadioButtonList id="RadioButtonList2" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="0">可直接同意</asp:ListItem><asp:ListItem Value="1">只能提交</asp:ListItem></asp:RadioButtonList></td></tr>
				<tr><td align="right" nowrap><asp:Label id="Label9" runat="server">同级流转</asp:Label></td><td><asp:RadioButtonList id="RadioButtonList3" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="0">会签</asp:ListItem><asp:ListItem Value="1">不会签</asp:ListItem></asp:RadioButtonList></td></tr>
				<tr><td colspan="2"><asp:Label id="Label10" runat="server"></asp:Label></td></tr>
			</table>
		</form>
	</body>
</HTML>
