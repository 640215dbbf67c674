<%@ Page language="c#" Codebehind="edit_urgedate_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Price.edit_urgedateshow_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>edit_urgedateshow_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="edit_urgedateshow_main" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:TextBox id="txtQuoteID" runat="server"></asp:TextBox>
			<asp:TextBox id="txtQuoteDate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtNextUrgeDate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtCurrentUrgeDate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtClientID" runat="server"></asp:TextBox>
			<asp:TextBox id="txtSaleMan" runat="server"></asp:TextBox>
			<asp:CheckBox id="CheckBox1" runat="server"></asp:CheckBox>
		</form>
	</body>
</HTML>

