<%@ Page language="c#" Codebehind="txtGXFL_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardRouting.txtGXFL_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>工序分类选择</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="txtGXFL_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:Panel id="笑嘻嘻学习" runat="server" style="PADDING: 8px; FONT-SIZE: 9pt">
				<asp:Label id="Label1" runat="server">请选择工序分类：</asp:Label><br>
				<asp:CheckBox id="CheckBoxS" runat="server" Text="S-准备" Checked="True"></asp:CheckBox><br>
				<asp:CheckBox id="CheckBoxP" runat="server" Text="P-计划" Checked="True"></asp:CheckBox><br>
				<asp:CheckBox id="CheckBoxM" runat="server" Text="M-制造" Checked="True"></asp:CheckBox>
			</asp:Panel>
		</form>
	</body>
</HTML>
