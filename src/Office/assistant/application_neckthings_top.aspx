<%@ Page language="c#" Codebehind="application_neckthings_top.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.application_neckthings_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>办公用品领用</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		function Main() { return parent.frames["frame_main"].document.forms["application_neckthings_main"]; }
		function PostMain(ev) { var f = Main(); f.action = "application_neckthings_main.aspx?Event=" + ev; f.submit(); }
		// 保存：新增时 AddSave，修改时 EditSave（由本页取申请人、部门后交给明细页保存）
		function btnSave()
		{
			var f = document.forms["application_neckthings_top"];
			f.action = "application_neckthings_top.aspx?Event=" + (f.elements["txtAdd"].value == "btnAdd" ? "AddSave" : "EditSave");
			f.submit();
		}
		function btnAddAdd() { PostMain("btnAddAdd"); }
		function btnAddDel() { PostMain("btnAddDel"); }
		function btnEditAdd() { PostMain("btnEditAdd"); }
		function btnEditDel() { PostMain("btnEditDel"); }
		function btnDelete() { if (confirm("确定要删除这张申请单吗？")) PostMain("Delete"); }
		// 双击申请人：选择申请人，选定后提交
		function dblClickAreaID()
		{
			JSU.dialog("application_apply.aspx", 420, 400, function(r) { if (r) document.forms["application_neckthings_top"].submit(); });
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="application_neckthings_top" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnAddAdd" Text="增行" ImageUrl="~/images/add.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnAddDel" Text="删行" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnAddSave" Text="保存" ImageUrl="~/images/yes.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnAddCancel" Text="取消" ImageUrl="~/images/close.png"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="Toolbar2" runat="server" Width="100%" Visible="False">
				<iewc:ToolbarButton id="btnDelete" Text="删除" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/close.png"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="Toolbar3" runat="server" Width="100%" Visible="False">
				<iewc:ToolbarButton id="btnEditAdd" Text="增行" ImageUrl="~/images/add.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEditDel" Text="删行" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEditSave" Text="保存" ImageUrl="~/images/yes.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEditCancel" Text="取消" ImageUrl="~/images/close.png"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table>
				<tr><td><asp:Label id="Label1" runat="server">申请单号</asp:Label></td><td><asp:TextBox id="txtNo" runat="server" ReadOnly="True" Width="100px"></asp:TextBox></td><td><asp:Label id="Label2" runat="server">填报人</asp:Label></td><td><asp:TextBox id="txtWrite" runat="server" ReadOnly="True" Width="100px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">申请人</asp:Label></td><td><asp:TextBox id="txtApply" runat="server" AutoPostBack="True" Width="100px"></asp:TextBox></td><td><asp:Label id="Label4" runat="server">申请部门</asp:Label></td><td><asp:TextBox id="txtBranch" runat="server" ReadOnly="True" Width="100px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label5" runat="server">申请事由</asp:Label></td><td colspan="3"><asp:TextBox id="txtResult" runat="server" TextMode="MultiLine" Rows="2" Width="300px"></asp:TextBox></td></tr>
			</table>
			<asp:TextBox id="txtAdd" runat="server" style="DISPLAY:none"></asp:TextBox>
			<asp:TextBox id="SelectFirstData" runat="server" style="DISPLAY:none"></asp:TextBox>
			<asp:TextBox id="txtSelection" runat="server" style="DISPLAY:none"></asp:TextBox>
		</form>
	</body>
</HTML>
