<%@ Page language="c#" Codebehind="work_main_purchase_manage_add_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.work_main_purchase_manage_add_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>work_main_purchase_manage_add_top</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="work_main_purchase_manage_add_top" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:TextBox id="txtPurchase" runat="server"></asp:TextBox>
			<asp:TextBox id="btnAdmin" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtSyntax" runat="server"></asp:TextBox>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnAddCancel" Text="AddCancel" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnAddSave" Text="AddSave" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnAddAdd" Text="AddAdd" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnAddDel" Text="AddDel" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnDelete" Text="删除" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEditCancel" Text="EditCancel" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEditSave" Text="EditSave" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEditAdd" Text="EditAdd" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEditDel" Text="EditDel" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<iewc:Toolbar id="Toolbar2" runat="server" Width="100%">
				<iewc:ToolbarButton ItemID="btnAddCancel" Text="AddCancel" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnAddSave" Text="AddSave" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnAddAdd" Text="AddAdd" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnAddDel" Text="AddDel" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnDelete" Text="删除" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnEditCancel" Text="EditCancel" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnEditSave" Text="EditSave" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnEditAdd" Text="EditAdd" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnEditDel" Text="EditDel" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="Toolbar3" runat="server" Width="100%">
				<iewc:ToolbarButton ItemID="btnAddCancel" Text="AddCancel" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnAddSave" Text="AddSave" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnAddAdd" Text="AddAdd" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnAddDel" Text="AddDel" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnDelete" Text="删除" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnEditCancel" Text="EditCancel" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnEditSave" Text="EditSave" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnEditAdd" Text="EditAdd" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnEditDel" Text="EditDel" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:TextBox id="txtAdd" runat="server"></asp:TextBox>
			<asp:TextBox id="SelectFirstData" runat="server"></asp:TextBox>
			<asp:TextBox id="txtSelection" runat="server"></asp:TextBox>
		</form>
	</body>
</HTML>
