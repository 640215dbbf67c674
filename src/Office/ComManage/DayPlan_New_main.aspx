<%@ Page language="c#" Codebehind="DayPlan_New_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.DayPlan_New_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>DayPlan_New_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="DayPlan_New_main" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:DropDownList id="DropDownList1" runat="server"></asp:DropDownList>
			<asp:DropDownList id="DropDownList2" runat="server"></asp:DropDownList>
			<asp:DropDownList id="DropDownList3" runat="server"></asp:DropDownList>
			<asp:DropDownList id="DropDownList4" runat="server"></asp:DropDownList>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:TextBox id="WorkSyntax" runat="server"></asp:TextBox>
			<asp:TextBox id="StartTime" runat="server"></asp:TextBox>
			<asp:TextBox id="EndTime" runat="server"></asp:TextBox>
			<asp:DropDownList id="DropDownList5" runat="server"></asp:DropDownList>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:CheckBox id="CheckBox1" runat="server"></asp:CheckBox>
		</form>
	</body>
</HTML>
