<%@ Page language="c#" Codebehind="Main_Setting_main_add.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.Main_Setting_main_add" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>Main_Setting_main_add</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Main_Setting_main_add" method="post" runat="server">
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:Label id="Label9" runat="server"></asp:Label>
			<asp:Label id="Label10" runat="server"></asp:Label>
			<asp:Label id="Label11" runat="server"></asp:Label>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:TextBox id="TextBox1" runat="server"></asp:TextBox>
			<asp:RadioButtonList id="RadioButtonList1" runat="server"></asp:RadioButtonList>
			<asp:RadioButtonList id="RadioButtonList2" runat="server"></asp:RadioButtonList>
			<asp:RadioButtonList id="RadioButtonList3" runat="server"></asp:RadioButtonList>
			<asp:RadioButtonList id="RadioButtonList4" runat="server"></asp:RadioButtonList>
			<textarea id="Position" runat="server"></textarea>
			<textarea id="Qualification" runat="server"></textarea>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave1" Text="Save1" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnQuit" Text="Quit" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:DropDownList id="Examine1" runat="server"></asp:DropDownList>
			<asp:DropDownList id="Examine2" runat="server"></asp:DropDownList>
		</form>
	</body>
</HTML>
