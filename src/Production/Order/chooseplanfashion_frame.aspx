<%@ Page language="c#" Codebehind="chooseplanfashion_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Order.chooseplanfashion_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>生产订单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="chooseplanfashion_frame" method="post" runat="server">
			<asp:TextBox id="txtPlanman1" runat="server"></asp:TextBox>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:TextBox id="txtPlanman2" runat="server"></asp:TextBox>
			<asp:TextBox id="TxtDate1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDate2" runat="server"></asp:TextBox>
			<asp:RadioButtonList id="RadioButtonList1" runat="server" AutoPostBack="True"></asp:RadioButtonList>
			<asp:Label id="Label11" runat="server"></asp:Label>
			<asp:Label id="Label10" runat="server"></asp:Label>
			<asp:Label id="Label9" runat="server"></asp:Label>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:TextBox id="txtSaleno1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtSaleno2" runat="server"></asp:TextBox>
			<asp:TextBox id="txtSaleid1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtSaleid2" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStuffno1" runat="server"></asp:TextBox>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<asp:TextBox id="txtStuffno2" runat="server"></asp:TextBox>
		</form>
	</body>
</HTML>
