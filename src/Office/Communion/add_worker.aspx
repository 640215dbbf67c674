<%@ Page language="c#" Codebehind="add_worker.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.Worker_choose_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>Worker_choose_frame</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Worker_choose_frame" method="post" runat="server">
			<asp:ListBox id="ListBox1" runat="server"></asp:ListBox>
			<asp:ListBox id="ListBox2" runat="server"></asp:ListBox>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnOk" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<textarea id="TEXTAREA1" runat="server"></textarea>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
			<asp:ListBox id="HiddenListBox3" runat="server"></asp:ListBox>
			<textarea id="HiddenTEXTAREA2" runat="server"></textarea>
			<asp:TextBox id="TextBox1" runat="server"></asp:TextBox>
		</form>
	</body>
</HTML>
