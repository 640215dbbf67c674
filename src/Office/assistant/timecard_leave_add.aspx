<%@ Page language="c#" Codebehind="timecard_leave_add.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.timecard_leave_add" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>请假申请</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击日期框：记下是哪个日期并提交，服务器打开日历
		function TextBox_OnDblClick(kind)
		{
			var f = document.forms["timecard_leave_add"];
			f.elements["HiddenCommon"].value = kind;
			f.submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="timecard_leave_add" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/yes.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="取消" ImageUrl="~/images/close.png"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table>
				<tr><td><asp:Label id="Label1" runat="server">请假起始日期</asp:Label></td><td><asp:TextBox id="txtStartDate" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">请假结束日期</asp:Label></td><td><asp:TextBox id="txtEndDate" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">请假原因</asp:Label></td><td><asp:TextBox id="txtReason" runat="server" TextMode="MultiLine" Rows="4" Width="250px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label4" runat="server">请示领导</asp:Label></td><td><asp:DropDownList id="ddlAskLeader" runat="server"></asp:DropDownList></td></tr>
			</table>
		</form>
	</body>
</HTML>
