<%@ Page language="c#" Codebehind="AddFolder.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.File.AddFolder" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>新建文件夹</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body MS_POSITIONING="FlowLayout">
		<form id="AddFolder" method="post" runat="server">
			<iewc:Toolbar id="f_toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/yes.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/close.png"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<br>
			<asp:Label id="Label1" runat="server">文件夹名称：</asp:Label>
			<asp:TextBox id="txtFolderName" runat="server" MaxLength="50"></asp:TextBox>
		</form>
	</body>
</HTML>
