<%@ Page language="c#" Codebehind="edit_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Purchasetask.edit_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>edit_top</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="edit_top" method="post" runat="server">
			<asp:TextBox id="txtStartDate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndDate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartOddnumber" runat="server"></asp:TextBox>
			<asp:TextBox id="txtRownumber1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndOddnumber" runat="server"></asp:TextBox>
			<asp:TextBox id="txtRownumber2" runat="server"></asp:TextBox>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnQuery" Text="查询" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEdit" Text="修改" ImageUrl="~/images/edit.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:RadioButtonList id="RadioButtonList1" runat="server"></asp:RadioButtonList>
		</form>
	</body>
</HTML>
