<%@ Page language="c#" Codebehind="validation_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.Item.validation_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<%@ Register TagPrefix="uc1" TagName="DialogDblMaxMin" Src="~/CustomControl/DialogDblMaxMin.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>物料数据检查</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" scroll="no" MS_POSITIONING="FlowLayout">
		<form id="validation_top" method="post" runat="server">
			<iewc:Toolbar id="toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnConfirm" Text="检查" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnSetup" Text="设置" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnOutput" Text="输出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<div style="FONT-SIZE: 9pt; PADDING-LEFT: 6px">
				<asp:RadioButton id="RadioButton1" runat="server" GroupName="rule" Text="采购件没有第一供应商" Checked="True"></asp:RadioButton>
				<asp:RadioButton id="RadioButton2" runat="server" GroupName="rule" Text="没有计划方法"></asp:RadioButton>
				<asp:RadioButton id="RadioButton3" runat="server" GroupName="rule" Text="不在任何产品结构中"></asp:RadioButton>
			</div>
			<uc1:DialogDblMaxMin id="DialogDblMaxMin1" runat="server"></uc1:DialogDblMaxMin>
		</form>
	</body>
</HTML>
