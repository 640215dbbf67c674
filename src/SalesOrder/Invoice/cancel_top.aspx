<%@ Page language="c#" Codebehind="cancel_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Invoice.cancel_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>cancel_top</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 工具栏按钮由服务器以 btnXxx() 调用：保存经表头页 cancel_main 检查后交明细页 cancel_below 写入
		function Submit(frame, form, url)
		{
			var f = parent.frames[frame].document.forms[form];
			f.action = url;
			f.submit();
		}
		function CancelID()
		{
			var m = parent.frames["frame_main"].document.forms["cancel_main"];
			return m && m.txtCancelID ? m.txtCancelID.value : "";
		}
		function btnAdd_Save() { Submit("frame_main", "cancel_main", "cancel_main.aspx?Event=Add_Save"); }
		function btnEdit_Save() { Submit("frame_main", "cancel_main", "cancel_main.aspx?Event=Edit_Save"); }
		function btnAdd_AddRow() { Submit("frame_below", "cancel_below", "cancel_below.aspx?Event=AddRow"); }
		function btnAdd_DelRow() { Submit("frame_below", "cancel_below", "cancel_below.aspx?Event=DelRow"); }
		function btnEdit()
		{
			if (CancelID() == "") { alert("请先选择退货单！"); return; }
			location = "cancel_top.aspx?Event=Edit";
		}
		function btnDelete()
		{
			var id = CancelID();
			if (id == "") { alert("请先选择退货单！"); return; }
			if (!confirm("确定要删除此退货单吗?")) return;
			var l = parent.frames["frame_left"].document.forms["cancel_left"];
			l.SelectFirstData.value = id;
			Submit("frame_left", "cancel_left", "cancel_left.aspx?Event=Delete");
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="cancel_top" method="post" runat="server">
			<iewc:Toolbar id="ToolbarEdit" runat="server" Width="100%" Visible="False">
				<iewc:ToolbarButton id="btnEdit_AddRow" Text="增行" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEdit_DelRow" Text="删行" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEdit_Save" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEdit_Cancel" Text="放弃" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="ToolbarAdd" runat="server" Width="100%" Visible="False">
				<iewc:ToolbarButton id="btnAdd_AddRow" Text="增行" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnAdd_DelRow" Text="删行" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnAdd_Save" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnAdd_Cancel" Text="放弃" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnQuery" Text="查询" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnAdd" Text="增加" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEdit" Text="修改" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnDelete" Text="删除" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
		</form>
	</body>
</HTML>
