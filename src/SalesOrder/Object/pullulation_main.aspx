<%@ Page language="c#" Codebehind="pullulation_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Object.pullulation_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>pullulation_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="pullulation_main" method="post" runat="server">
			<asp:Label id="Label13" runat="server"></asp:Label>
			<asp:Label id="Label12" runat="server"></asp:Label>
			<asp:Label id="Label11" runat="server"></asp:Label>
			<asp:Label id="Label10" runat="server"></asp:Label>
			<asp:Label id="Label9" runat="server"></asp:Label>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server">年度：</asp:Label>
			<asp:TextBox id="txtYear" runat="server"></asp:TextBox>
			<asp:Label id="Label14" runat="server">增长率(%)：</asp:Label>
			<asp:TextBox id="txtRate" runat="server"></asp:TextBox>
			<asp:Label id="Label15" runat="server"></asp:Label>
			<asp:Label id="Label16" runat="server"></asp:Label>
			<asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal">
				<asp:ListItem Value="1" Selected="True">产品</asp:ListItem>
				<asp:ListItem Value="2">客户</asp:ListItem>
				<asp:ListItem Value="3">人员</asp:ListItem>
			</asp:RadioButtonList>
		</form>
	</body>
</HTML>
