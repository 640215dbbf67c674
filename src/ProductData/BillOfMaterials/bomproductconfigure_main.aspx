<%@ Page language="c#" Codebehind="bomproductconfigure_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.bomproductconfigure_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>产品配置</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="bomproductconfigure_main" method="post" runat="server">
			<iewc:TreeView id="TreeView1" runat="server"></iewc:TreeView>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Panel id="Panel1" runat="server"></asp:Panel>
			<asp:Panel id="Panel2" runat="server"></asp:Panel>
			<asp:Label id="Reference" runat="server"></asp:Label>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%" Visible="False">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
		</form>
	</body>
</HTML>
