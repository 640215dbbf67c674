<%@ Page language="c#" Codebehind="documentparametersetting_FlowModel_add.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.documentparametersetting_FlowModel_add" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>流程模板</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="documentparametersetting_FlowModel_add" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="2" cellPadding="2">
				<tr><td><asp:Label id="Label1" runat="server">流程名称：</asp:Label></td><td><asp:TextBox id="txtFlowName" runat="server" Width="400px"></asp:TextBox></td></tr>
				<tr><td vAlign="top"><asp:Label id="Label2" runat="server">备注：</asp:Label></td><td><asp:TextBox id="txtFlowDescription" runat="server" Width="400px" Height="150px" TextMode="MultiLine"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
