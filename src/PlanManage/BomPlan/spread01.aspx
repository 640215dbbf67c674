<%@ Page language="c#" Codebehind="spread01.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.BomPlan.spread01" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>spread01</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="spread01" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:CheckBox id="chkP" runat="server"></asp:CheckBox>
			<asp:TextBox id="txtDateStart" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDateEnd" runat="server"></asp:TextBox>
			<asp:TextBox id="txtPro" runat="server"></asp:TextBox>
			<asp:RadioButtonList id="radChoose" runat="server" RepeatDirection="Horizontal">
				<asp:ListItem Value="全部" Selected="True">全部</asp:ListItem>
				<asp:ListItem Value="部分">部分</asp:ListItem>
			</asp:RadioButtonList>
			<input type="hidden" id="HiddenValue" name="HiddenValue" runat="server">
			<asp:TextBox id="TextBox1" runat="server"></asp:TextBox>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnDisp" Text="Disp" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnCalculate" Text="Calculate" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnUnite" Text="Unite" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
		</form>
	</body>
</HTML>
