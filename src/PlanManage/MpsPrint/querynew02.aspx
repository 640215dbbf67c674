<%@ Page language="c#" Codebehind="querynew02.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsPrint.querynew02" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>新计划查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="querynew02" method="post" runat="server">
			<asp:CheckBoxList id="CheckBoxList2" runat="server" AutoPostBack="True"></asp:CheckBoxList>
			<asp:TextBox id="txtRelDate" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:TextBox id="txtStartPart" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndPart" runat="server"></asp:TextBox>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:CheckBoxList id="CheckBoxList1" runat="server"></asp:CheckBoxList>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
		</form>
	</body>
</HTML>
