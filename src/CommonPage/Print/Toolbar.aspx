<%@ Page language="c#" Codebehind="Toolbar.aspx.cs" AutoEventWireup="false" Inherits="brametra.CommonPage.Print.Toolbar" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>报表预览</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" scroll="no" MS_POSITIONING="FlowLayout">
		<form id="Toolbar" method="post" runat="server">
			<iewc:Toolbar id="theToolbar" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnPreview" Text="预览" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnFirstPage" Text="首页" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnPreviousPage" Text="上一页" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnNextPage" Text="下一页" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnLastPage" Text="末页" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarDropDownList id="m_ddlZoomFactor">
					<asp:ListItem Value="400">400%</asp:ListItem>
					<asp:ListItem Value="200">200%</asp:ListItem>
					<asp:ListItem Value="150">150%</asp:ListItem>
					<asp:ListItem Value="100" Selected="True">100%</asp:ListItem>
					<asp:ListItem Value="75">75%</asp:ListItem>
					<asp:ListItem Value="50">50%</asp:ListItem>
					<asp:ListItem Value="25">25%</asp:ListItem>
				</iewc:ToolbarDropDownList>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnOutput" Text="输出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
		</form>
	</body>
</HTML>
