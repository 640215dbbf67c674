<%@ Page language="c#" Codebehind="source01.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpPreparative.source01" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>source01</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="source01" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label10" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:Label id="Label9" runat="server"></asp:Label>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
			<asp:RadioButtonList id="RadioButtonList1" runat="server"></asp:RadioButtonList>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:TextBox id="txtCutdays" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEdate" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:TextBox id="txtHorizon" runat="server"></asp:TextBox>
			<asp:TextBox id="txtId" runat="server"></asp:TextBox>
			<asp:TextBox id="txtLead" runat="server"></asp:TextBox>
			<asp:TextBox id="txtLEdate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtLSdate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtName" runat="server"></asp:TextBox>
			<asp:TextBox id="txtSdate" runat="server" AutoPostBack="True"></asp:TextBox>
		</form>
	</body>
</HTML>
