<%@ Page language="c#" Codebehind="Approve_agent_add.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ExamineApprove.Approve_agent_add" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>增加审批代理人</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		function txtDaili_ondblclick()
		{
			var r = window.showModalDialog("../../BaseInfo/UserManage/sys_user_search_dialog.aspx", window, "dialogWidth:250px;dialogHeight:140px;help:no;status:no");
			if (r != null && r != "" && r != "SubmitForm")
				document.forms[0].txtAgenter.value = r;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Approve_agent_add" method="post" runat="server">
			<iewc:Toolbar id="f_toolbar" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="0" cellPadding="4" width="100%" border="0" style="FONT-SIZE: 9pt; MARGIN-TOP: 8px">
				<tr><td align="right" nowrap><asp:Label id="Label1" runat="server">申请类别</asp:Label></td><td><asp:DropDownList id="DropDownList1" runat="server" Width="160px"></asp:DropDownList></td></tr>
				<tr><td align="right" nowrap><asp:Label id="Label2" runat="server">代理人</asp:Label></td><td><asp:TextBox id="txtAgenter" runat="server" Width="160px"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
