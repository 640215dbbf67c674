<%@ Page language="c#" Codebehind="AddPage.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.GameSetup.AddPage" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>增加</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="AddPage" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 6px">
				<tr><td><asp:Label id="Label1" runat="server">菜单名称</asp:Label></td><td><asp:TextBox id="txtMenuName" runat="server" Width="260px" MaxLength="100"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">文件名称</asp:Label></td><td><asp:TextBox id="txtFileName" runat="server" Width="260px" MaxLength="255"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">图标名称</asp:Label></td><td><asp:TextBox id="txtImageUrl" runat="server" Width="260px" MaxLength="100"></asp:TextBox></td></tr>
				<tr><td valign="top"><asp:Label id="Label4" runat="server">内容简介</asp:Label></td><td><asp:TextBox id="txtBriefContent" runat="server" Width="260px" Height="80px" TextMode="MultiLine"></asp:TextBox></td></tr>
				<tr><td valign="top"><asp:Label id="Label5" runat="server">操作说明</asp:Label></td><td><asp:TextBox id="txtDetailedContent" runat="server" Width="260px" Height="120px" TextMode="MultiLine"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
