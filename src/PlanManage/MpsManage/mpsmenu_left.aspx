<%@ Page language="c#" Codebehind="mpsmenu_left.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsmenu_left" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>mpsmenu_left</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mpsmenu_left" method="post" runat="server">
			<asp:TextBox id="txtMax" runat="server"></asp:TextBox>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:TextBox id="txtMin" runat="server"></asp:TextBox>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:TextBox id="txtBase" runat="server"></asp:TextBox>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:TextBox id="txtSafe" runat="server"></asp:TextBox>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:TextBox id="txtNeed" runat="server"></asp:TextBox>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:TextBox id="txtPlan" runat="server"></asp:TextBox>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:TextBox id="txtPre" runat="server"></asp:TextBox>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:DropDownList id="ddlMethod" runat="server"></asp:DropDownList>
			<asp:CheckBox id="chkSafe" runat="server"></asp:CheckBox>
			<asp:CheckBox id="chkForecast" runat="server"></asp:CheckBox>
			<asp:Label id="Label9" runat="server"></asp:Label>
			<asp:DropDownList id="ddlOver" runat="server"></asp:DropDownList>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label10" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
