<%@ Page language="c#" Codebehind="main_oil_add.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.carInfoManage.main_oil_add" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>main_oil_add</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="main_oil_add" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:TextBox id="Price" runat="server"></asp:TextBox>
			<asp:TextBox id="Road" runat="server"></asp:TextBox>
			<asp:TextBox id="OilInput" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:TextBox id="OilPerson" runat="server"></asp:TextBox>
			<asp:TextBox id="LiCengNum" runat="server"></asp:TextBox>
			<asp:DropDownList id="CarNum" runat="server"></asp:DropDownList>
			<asp:TextBox id="Data" runat="server"></asp:TextBox>
			<textarea id="TEXTAREA1" runat="server"></textarea>
			<asp:Label id="Label8" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
