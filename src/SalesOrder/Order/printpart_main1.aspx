<%@ Page language="c#" Codebehind="printpart_main1.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Order.printpart_main1" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>printpart_main1</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="printpart_main" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:TextBox id="txtBeginDate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndDate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtBeginID" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndID" runat="server"></asp:TextBox>
			<asp:CheckBox id="CbxNA" runat="server"></asp:CheckBox>
			<asp:CheckBox id="CbxOP" runat="server"></asp:CheckBox>
			<asp:CheckBox id="CbxPE" runat="server"></asp:CheckBox>
			<asp:CheckBox id="CbxSH" runat="server"></asp:CheckBox>
			<asp:CheckBox id="CbxCL" runat="server"></asp:CheckBox>
		</form>
	</body>
</HTML>
