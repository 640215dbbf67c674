<%@ Page language="c#" Codebehind="batch_left.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.batch_left" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>batch_left</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="batch_left" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:TextBox id="txtStartId" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndId" runat="server"></asp:TextBox>
			<asp:TextBox id="txtType" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDate" runat="server"></asp:TextBox>
			<asp:CheckBox id="chkOK" runat="server"></asp:CheckBox>
			<asp:TextBox id="txtYes" runat="server"></asp:TextBox>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:DropDownList id="DropDownList1" runat="server"></asp:DropDownList>
			<asp:DropDownList id="ddlDate" runat="server"></asp:DropDownList>
		</form>
	</body>
</HTML>
