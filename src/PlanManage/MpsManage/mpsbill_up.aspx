<%@ Page language="c#" Codebehind="mpsbill_up.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsbill_up" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>mpsbill_up</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mpsbill_up" method="post" runat="server">
			<asp:CheckBox id="chkSafe" runat="server"></asp:CheckBox>
			<asp:CheckBox id="chkSO" runat="server"></asp:CheckBox>
			<asp:TextBox id="txtMax" runat="server"></asp:TextBox>
			<asp:TextBox id="txtMin" runat="server"></asp:TextBox>
			<asp:TextBox id="txtSafe" runat="server"></asp:TextBox>
			<asp:TextBox id="txtBase" runat="server"></asp:TextBox>
			<asp:TextBox id="txtPlan" runat="server"></asp:TextBox>
			<asp:TextBox id="txtNeed" runat="server"></asp:TextBox>
			<asp:TextBox id="txtPre" runat="server"></asp:TextBox>
			<asp:DropDownList id="ddlUse" runat="server"></asp:DropDownList>
			<asp:DropDownList id="ddlOver" runat="server"></asp:DropDownList>
			<asp:TextBox id="TextBox1" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox2" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox3" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox4" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox5" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox6" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox7" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox8" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox10" runat="server"></asp:TextBox>
			<asp:TextBox id="txtID" runat="server"></asp:TextBox>
		</form>
	</body>
</HTML>
