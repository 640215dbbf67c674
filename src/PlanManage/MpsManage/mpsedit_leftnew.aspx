<%@ Page language="c#" Codebehind="mpsedit_leftnew.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsedit_leftnew" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>mpsedit_leftnew</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mpsedit_leftnew" method="post" runat="server">
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:DropDownList id="ddlDate" runat="server" AutoPostBack="True"></asp:DropDownList>
			<asp:DropDownList id="ddlPurchase" runat="server" AutoPostBack="True"></asp:DropDownList>
			<asp:DropDownList id="ddlType" runat="server" AutoPostBack="True"></asp:DropDownList>
			<asp:DropDownList id="ddlID" runat="server" AutoPostBack="True"></asp:DropDownList>
			<asp:TextBox id="txtID" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
