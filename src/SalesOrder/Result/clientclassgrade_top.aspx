<%@ Page language="c#" Codebehind="clientclassgrade_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Result.clientclassgrade_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>clientclassgrade_top</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 工具栏按钮：把动作交给其他框架（Event 参数见各框架的代码）
		function Frm(frame, form)
		{
			var w = parent.frames[frame];
			return (w && w.document.forms[form]) ? w.document.forms[form] : null;
		}
		function Post(frame, form, query)
		{
			var f = Frm(frame, form);
			if (f == null)
				return;
			f.action = form + ".aspx" + query;
			f.submit();
		}
		function btnAdd()
		{
			Post("frame_main", "clientclassgrade_main", "?Event=Add");
			Post("frame_below", "clientclassgrade_below", "?Event=Add");
		}
		function btnEdit()
		{
			Post("frame_below", "clientclassgrade_below", "?Event=Edit");
		}
		function btnSave()
		{
			var b = Frm("frame_below", "clientclassgrade_below");
			if (b != null && b.elements["txtEditState"] && b.elements["txtEditState"].value == "Yes")
				Post("frame_below", "clientclassgrade_below", "?Event=EditSave");
			else
				Post("frame_main", "clientclassgrade_main", "?Event=AddSave");
		}
		function btnDelete()
		{
			if (confirm("确定要删除选中的记录吗？"))
				Post("frame_left", "clientclassgrade_left", "?Event=Delete");
		}
		function btnGiveUp()
		{
			Post("frame_main", "clientclassgrade_main", "?strLeft=");
			Post("frame_below", "clientclassgrade_below", "?strLeft=");
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="clientclassgrade_top" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnAdd" Text="增加" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEdit" Text="修改" ImageUrl="~/images/edit.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnGiveUp" Text="GiveUp" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnDelete" Text="删除" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
		</form>
	</body>
</HTML>
