<%@ Page language="c#" Codebehind="queryshipment_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Invoice.queryshipment_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>queryshipment_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="queryshipment_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
			</iewc:Toolbar>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="LabProductID" runat="server"></asp:Label>
			<asp:TextBox id="txtProductID" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:Label id="LabProductName" runat="server"></asp:Label>
			<asp:TextBox id="txtProductName" runat="server"></asp:TextBox>
			<asp:Label id="LabBodClass" runat="server"></asp:Label>
			<asp:CheckBox id="CBoxOP" runat="server"></asp:CheckBox>
			<asp:CheckBox id="CBoxCL" runat="server"></asp:CheckBox>
			<asp:TextBox id="txtBodID" runat="server"></asp:TextBox>
			<asp:Label id="txtStatus" runat="server"></asp:Label>
			<asp:TextBox id="txtDate2" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:Label id="LabDate3" runat="server"></asp:Label>
			<asp:TextBox id="txtDate3" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:Label id="LabClientID3" runat="server"></asp:Label>
			<asp:TextBox id="txtClientID3" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:Label id="LabClientName3" runat="server"></asp:Label>
			<asp:TextBox id="txtClientName3" runat="server"></asp:TextBox>
			<asp:Label id="LabDate4" runat="server"></asp:Label>
			<asp:TextBox id="txtDate4" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:Label id="LabClientID4" runat="server"></asp:Label>
			<asp:TextBox id="txtClientID4" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:Label id="LabClientName4" runat="server"></asp:Label>
			<asp:TextBox id="txtClientName4" runat="server"></asp:TextBox>
			<asp:Label id="LabDate2" runat="server"></asp:Label>
			<asp:Label id="LabSalesID2" runat="server"></asp:Label>
			<asp:TextBox id="txtSalesID2" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:TextBox id="txtSalesName2" runat="server"></asp:TextBox>
			<asp:Label id="LabSalesName2" runat="server"></asp:Label>
			<asp:DropDownList id="ddlQuery" runat="server" AutoPostBack="True"></asp:DropDownList>
			<asp:RadioButtonList id="Rbtn1" runat="server"></asp:RadioButtonList>
			<asp:Label id="LabBodID" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
