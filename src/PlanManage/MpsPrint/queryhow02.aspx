<%@ Page language="c#" Codebehind="queryhow02.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsPrint.queryhow02" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>可承诺量查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="queryhow02" method="post" runat="server">
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:Label id="Label9" runat="server"></asp:Label>
			<asp:TextBox id="txtPart" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:Label id="Label11" runat="server"></asp:Label>
			<asp:Label id="Label12" runat="server"></asp:Label>
			<asp:TextBox id="txtTbcode" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:Label id="Label13" runat="server"></asp:Label>
			<asp:TextBox id="txtDescription" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartdate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtUnit" runat="server"></asp:TextBox>
			<asp:TextBox id="txtOnhand" runat="server"></asp:TextBox>
			<asp:CheckBox id="chkPlanyn" runat="server"></asp:CheckBox>
			<asp:TextBox id="txtType" runat="server"></asp:TextBox>
			<asp:TextBox id="txtMpsok" runat="server"></asp:TextBox>
			<asp:TextBox id="txtLead" runat="server"></asp:TextBox>
			<asp:TextBox id="txtPolice" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDate" runat="server" AutoPostBack="True"></asp:TextBox>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
			<asp:TextBox id="txtQtyUc" runat="server"></asp:TextBox>
			<asp:Label id="Label1" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
