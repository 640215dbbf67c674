<%@ Page language="c#" Codebehind="work_main_purchase_manage_add_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.work_main_purchase_manage_add_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>用品采购</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 保存：新单（txtAdd 为 btnAdd）以 Event=AddSave、修改以 Event=EditSave 回发本页，
		// 本页把表头放进 Session["strValue"] 后提交明细框架
		function btnSave()
		{
			var f = document.forms[0];
			f.action = "work_main_purchase_manage_add_top.aspx?Event=" + (f.elements["txtAdd"].value == "btnAdd" ? "AddSave" : "EditSave");
			f.submit();
		}
		// 明细框架按 Event 增行、删行、删除
		function MainSubmit(sEvent)
		{
			var f = parent.frames["frame_main"].document.forms[0];
			f.action = "work_main_purchase_manage_add_main.aspx?Event=" + sEvent;
			f.submit();
		}
		function btnAddAdd() { MainSubmit("btnAddAdd"); }
		function btnAddDel() { MainSubmit("btnAddDel"); }
		function btnEditAdd() { MainSubmit("btnEditAdd"); }
		function btnEditDel() { MainSubmit("btnEditDel"); }
		function btnDelete()
		{
			if (confirm("确定删除选中的明细吗？"))
				MainSubmit("Delete");
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="work_main_purchase_manage_add_top" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton ItemID="btnAddSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnAddAdd" Text="增行" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnAddDel" Text="删行" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton ItemID="btnAddCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="Toolbar2" runat="server" Width="100%">
				<iewc:ToolbarButton ItemID="btnDelete" Text="删除" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton ItemID="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="Toolbar3" runat="server" Width="100%">
				<iewc:ToolbarButton ItemID="btnEditSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnEditAdd" Text="增行" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton ItemID="btnEditDel" Text="删行" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton ItemID="btnEditCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="2" cellPadding="2" border="0" style="FONT-SIZE: 9pt">
				<tr>
					<td align="right"><asp:Label id="Label1" runat="server">采购单号</asp:Label></td>
					<td><asp:TextBox id="txtPurchase" runat="server" Width="120px"></asp:TextBox></td>
					<td align="right"><asp:Label id="Label2" runat="server">经办人</asp:Label></td>
					<td><asp:TextBox id="btnAdmin" runat="server" Width="120px"></asp:TextBox></td>
				</tr>
				<tr>
					<td align="right"><asp:Label id="Label3" runat="server">登记日期</asp:Label></td>
					<td><asp:TextBox id="txtDate" runat="server" Width="120px"></asp:TextBox></td>
					<td align="right"><asp:Label id="Label4" runat="server">备注说明</asp:Label></td>
					<td><asp:TextBox id="txtSyntax" runat="server" Width="200px"></asp:TextBox></td>
				</tr>
			</table>
			<div style="DISPLAY:none">
				<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
				<asp:TextBox id="txtAdd" runat="server"></asp:TextBox>
				<asp:TextBox id="SelectFirstData" runat="server"></asp:TextBox>
				<asp:TextBox id="txtSelection" runat="server"></asp:TextBox>
			</div>
		</form>
	</body>
</HTML>
