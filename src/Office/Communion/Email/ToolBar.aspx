<%@ Page language="c#" Codebehind="ToolBar.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.Email.ToolBar" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>ToolBar</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="ToolBar" method="post" runat="server">
			<iewc:Toolbar id="f_toolbar" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnFolder" Text="文件夹" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarButton id="btnNew" Text="创建邮件" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarButton id="btnDelete" Text="删除" ImageUrl="~/images/blank.gif" Enabled="False"/>
				<iewc:ToolbarButton id="btnReply" Text="答复" ImageUrl="~/images/blank.gif" Enabled="False"/>
				<iewc:ToolbarButton id="btnTransmit" Text="转发" ImageUrl="~/images/blank.gif" Enabled="False"/>
				<iewc:ToolbarButton id="btnSend" Text="发送" ImageUrl="~/images/blank.gif" Enabled="False"/>
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif" Enabled="False"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
		</form>
	</body>
</HTML>
