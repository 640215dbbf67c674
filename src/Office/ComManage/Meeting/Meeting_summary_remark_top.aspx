<%@ Page language="c#" Codebehind="Meeting_summary_remark_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.Meeting.Meeting_summary_remark_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>Meeting_summary_remark_top</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 删除会议纪要：确认后由纪要框架删除
		function confirmDelete()
		{
			if (!confirm("您确定要删除会议纪要么！"))
				return;
			var f = parent.frames["frame_below"].document.forms[0];
			f.action = "Meeting_summary_remark_below.aspx?action=Delete";
			f.submit();
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Meeting_summary_remark_top" method="post" runat="server">
			<iewc:Toolbar id="f_toolbar" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnAdd" Text="增加会议纪要" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEdit" Text="修改会议纪要" ImageUrl="~/images/blank.gif" Enabled="False"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnDelete" Text="删除会议纪要" ImageUrl="~/images/blank.gif" Enabled="False"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
		</form>
	</body>
</HTML>
