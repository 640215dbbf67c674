<%@ Page language="c#" Codebehind="queryreceipt_query_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Invoice.queryreceipt_query_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>queryreceipt_query_frame</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="queryreceipt_query_frame" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Button id="Button1" runat="server" Text="Button1"></asp:Button>
			<asp:Button id="Button2" runat="server" Text="Button2"></asp:Button>
			<asp:TextBox id="txtCancelDateTo" runat="server"></asp:TextBox>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:TextBox id="txtCancelDateFrom" runat="server"></asp:TextBox>
			<asp:RadioButtonList id="RadioButtonList1" runat="server" AutoPostBack="True"></asp:RadioButtonList>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:TextBox id="txtClientTo" runat="server"></asp:TextBox>
			<asp:Label id="LabClientIDFrom" runat="server"></asp:Label>
			<asp:Label id="LabClientIDTo" runat="server"></asp:Label>
			<asp:TextBox id="txtClientFrom" runat="server"></asp:TextBox>
			<asp:Label id="Label8" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
