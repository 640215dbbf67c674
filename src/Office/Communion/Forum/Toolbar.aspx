<%@ Page language="c#" Codebehind="Toolbar.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.Forum.Toolbar" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>论坛</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Toolbar" method="post" runat="server">
			<iewc:Toolbar id="m_toolbar" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnWriteNew" Text="发表文章" ImageUrl="~/images/blank.gif" Enabled="False"/>
				<iewc:ToolbarButton id="btnReply" Text="回复文章" ImageUrl="~/images/blank.gif" Enabled="False"/>
				<iewc:ToolbarButton id="btnEdit" Text="修改文章" ImageUrl="~/images/blank.gif" Enabled="False"/>
				<iewc:ToolbarButton id="btnDelete" Text="删除文章" ImageUrl="~/images/blank.gif" Enabled="False"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="m_changeMode" Text="主题模式" ImageUrl="~/images/blank.gif" Enabled="False"/>
				<iewc:ToolbarButton id="btnSearch" Text="版内查询" ImageUrl="~/images/blank.gif" Enabled="False"/>
				<iewc:ToolbarButton id="btnRefresh" Text="刷新" ImageUrl="~/images/blank.gif" Enabled="False"/>
			</iewc:Toolbar>
		</form>
	</body>
</HTML>
