<%@ Page language="c#" Codebehind="selectData_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.selectData_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>选择日期</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="selectData_frame" method="post" runat="server">
			<table cellSpacing="0" cellPadding="0" border="0"><tr><td><iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="确定" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar></td><td><iewc:Toolbar id="Toolbar2" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar></td></tr></table>
			<asp:Calendar id="Calendar1" runat="server" Font-Size="9pt"></asp:Calendar>
		</form>
	</body>
</HTML>
