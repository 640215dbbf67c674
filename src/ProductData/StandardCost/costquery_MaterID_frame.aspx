<%@ Page language="c#" Codebehind="costquery_MaterID_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardCost.costquery_MaterID_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>选择物料</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="costquery_MaterID_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:TreeView id="TreeView" runat="server">
				<iewc:TreeNode Text="物料" Expanded="True">
					<iewc:TreeNode ID="销售" Text="销售件"></iewc:TreeNode>
					<iewc:TreeNode ID="采购" Text="采购件"></iewc:TreeNode>
					<iewc:TreeNode ID="自制" Text="自制件"></iewc:TreeNode>
					<iewc:TreeNode ID="外协" Text="外协件"></iewc:TreeNode>
					<iewc:TreeNode ID="虚拟" Text="虚拟件"></iewc:TreeNode>
					<iewc:TreeNode ID="耗用" Text="耗用件"></iewc:TreeNode>
				</iewc:TreeNode>
			</iewc:TreeView>
		</form>
	</body>
</HTML>
