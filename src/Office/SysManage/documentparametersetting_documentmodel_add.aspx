<%@ Page language="c#" Codebehind="documentparametersetting_documentmodel_add.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.documentparametersetting_documentmodel_add" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>公文模板</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="documentparametersetting_documentmodel_add" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="2" cellPadding="2">
				<tr><td>公文类别：</td><td><asp:DropDownList id="ddlSort" runat="server" Width="200px"></asp:DropDownList></td></tr>
				<tr><td><asp:Label id="Label1" runat="server">模板名称：</asp:Label></td><td><asp:TextBox id="txtName" runat="server" Width="450px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">模板说明：</asp:Label></td><td><asp:TextBox id="txtDescription" runat="server" Width="450px"></asp:TextBox></td></tr>
				<tr><td vAlign="top"><asp:Label id="Label3" runat="server">模板内容：</asp:Label></td><td><asp:TextBox id="txtDocumentModel" runat="server" Width="450px" Height="420px" TextMode="MultiLine"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
