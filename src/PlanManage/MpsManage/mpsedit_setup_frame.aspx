<%@ Page language="c#" Codebehind="mpsedit_setup_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsedit_setup_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>mpsedit_setup_frame</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mpsedit_setup_frame" method="post" runat="server">
			<asp:Button id="btnDown" runat="server" Text="btnDown"></asp:Button>
			<asp:Button id="btnUp" runat="server" Text="btnUp"></asp:Button>
			<asp:DropDownList id="ddlOrder" runat="server"></asp:DropDownList>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Button id="btnAdd" runat="server" Text="增加"></asp:Button>
			<asp:ListBox id="lstShow" runat="server"></asp:ListBox>
			<asp:ListBox id="lstAll" runat="server"></asp:ListBox>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Button id="btnAddAll" runat="server" Text="btnAddAll"></asp:Button>
			<asp:Button id="btnRemoveAll" runat="server" Text="btnRemoveAll"></asp:Button>
			<asp:Button id="btnRemove" runat="server" Text="btnRemove"></asp:Button>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
		</form>
	</body>
</HTML>
