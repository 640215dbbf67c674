<%@ Page language="c#" Codebehind="editorder_main.cs" AutoEventWireup="false" Inherits="brametra.Production.Order.editorder_main" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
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
		<form id="editorder_main" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:RadioButtonList id="RadioButtonList1" runat="server" AutoPostBack="True"></asp:RadioButtonList>
			<asp:TextBox id="txtPrev" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDate1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtSale1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDate2" runat="server"></asp:TextBox>
			<asp:TextBox id="txtSale2" runat="server"></asp:TextBox>
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
