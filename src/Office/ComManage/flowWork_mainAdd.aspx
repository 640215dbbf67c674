<%@ Page language="c#" Codebehind="flowWork_mainAdd.aspx.cs" AutoEventWireup="false" Inherits="brametra.office.ComManage.flowWork_mainAdd" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>flowWork_mainAdd</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="flowWork_mainAdd" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:TextBox id="TextBox1" runat="server"></asp:TextBox>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:DropDownList id="DropDownList1" runat="server"></asp:DropDownList>
		</form>
	</body>
</HTML>
