<%@ Page language="c#" Codebehind="succeedarea_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Statistics.succeedarea_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>目标达成 (地区)</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="succeedarea_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:TextBox id="txtAreaID2" runat="server"></asp:TextBox>
			<asp:Label id="Label13" runat="server"></asp:Label>
			<asp:Label id="Label12" runat="server"></asp:Label>
			<asp:TextBox id="txtAreaID1" runat="server"></asp:TextBox>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="LabProductID1" runat="server"></asp:Label>
			<asp:Label id="LabProductID2" runat="server"></asp:Label>
			<asp:TextBox id="txtProductID1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtProductID2" runat="server"></asp:TextBox>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:TextBox id="txtYear1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtYear2" runat="server"></asp:TextBox>
			<asp:TextBox id="txtMonth2" runat="server"></asp:TextBox>
			<asp:TextBox id="txtMonth1" runat="server"></asp:TextBox>
			<asp:Label id="Label9" runat="server"></asp:Label>
			<asp:Label id="Label10" runat="server"></asp:Label>
			<asp:DropDownList id="ddlPrint" runat="server" AutoPostBack="True">
				<asp:ListItem Value="0" Selected="True">按地区</asp:ListItem>
				<asp:ListItem Value="1">按地区+产品</asp:ListItem>
				<asp:ListItem Value="2">按地区+产品类别</asp:ListItem>
				<asp:ListItem Value="3">按地区+业务员</asp:ListItem>
			</asp:DropDownList>
			<asp:Label id="LabProductClass1" runat="server"></asp:Label>
			<asp:Label id="LabProductClass2" runat="server"></asp:Label>
			<asp:TextBox id="txtProductClass1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtProductClass2" runat="server"></asp:TextBox>
			<asp:Label id="LabSalesID1" runat="server"></asp:Label>
			<asp:TextBox id="txtSalesID1" runat="server"></asp:TextBox>
			<asp:Label id="LabSalesID2" runat="server"></asp:Label>
			<asp:TextBox id="txtSalesID2" runat="server"></asp:TextBox>
			<asp:RadioButtonList id="RadioButtonList1" runat="server">
				<asp:ListItem Value="0" Selected="True">选项1</asp:ListItem>
				<asp:ListItem Value="1">选项2</asp:ListItem>
			</asp:RadioButtonList>
			<asp:Label id="Label1" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
