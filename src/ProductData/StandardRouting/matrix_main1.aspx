<%@ Page language="c#" Codebehind="matrix_main1.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardRouting.matrix_main1" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>矩阵物料选择</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="matrix_main" method="post" runat="server">
			<iewc:TreeView id="TreeView1" runat="server"></iewc:TreeView>
			<asp:Label id="Label1" runat="server" Visible="False" ForeColor="Red">该物料没有产品系列，不能选择选项。</asp:Label>
		</form>
	</body>
</HTML>
