<%@ Page language="c#" Codebehind="work_main_manage_add.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.work_main_manage_add" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>work_main_manage_add</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="work_main_manage_add" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:TextBox id="txtName" runat="server"></asp:TextBox>
			<asp:TextBox id="txtSpec" runat="server"></asp:TextBox>
			<asp:TextBox id="txtAverage" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStore" runat="server"></asp:TextBox>
			<asp:TextBox id="txtAllrealm" runat="server"></asp:TextBox>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:TextBox id="txtUnit" runat="server"></asp:TextBox>
			<asp:DropDownList id="DropDownList1" runat="server"></asp:DropDownList>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:Label id="Label9" runat="server"></asp:Label>
			<asp:TextBox id="txtAllStore" runat="server"></asp:TextBox>
			<asp:TextBox id="txtCurrentStore" runat="server"></asp:TextBox>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnCancle" Text="Cancle" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnContinue" Text="Continue" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnOk" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:TextBox id="TextBox1" runat="server"></asp:TextBox>
			<asp:Label id="Label11" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
