<%@ Page language="c#" Codebehind="LowCode_Top.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.lowcode_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<%@ Register TagPrefix="uc1" TagName="DialogDblMaxMin" Src="~/CustomControl/DialogDblMaxMin.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>低位码重置</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="lowcode_top" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnRefashion" Text="重置" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<uc1:DialogDblMaxMin id="DialogDblMaxMin1" runat="server"></uc1:DialogDblMaxMin>
			<asp:Label id="Label1" runat="server" Visible="False" ForeColor="Red"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
