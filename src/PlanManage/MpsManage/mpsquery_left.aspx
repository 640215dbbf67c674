<%@ Page language="c#" Codebehind="mpsquery_left.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsquery_left" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>mpsquery_left</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mpsquery_left" method="post" runat="server">
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:TextBox id="txtStartID" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndID" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDateStart" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDateEnd" runat="server"></asp:TextBox>
			<asp:TextBox id="txtUserID" runat="server"></asp:TextBox>
			<asp:Label id="Label1" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
