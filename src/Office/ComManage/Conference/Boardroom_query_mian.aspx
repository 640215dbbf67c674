<%@ Page language="c#" Codebehind="Boardroom_query_mian.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.Conference.Boardroom_query_mian" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>会议室查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Boardroom_query_mian" method="post" runat="server">
			<iewc:Toolbar id="f_toolbar" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 6px">
				<tr><td><asp:Label id="Label1" runat="server">查询</asp:Label></td><td><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal"><asp:ListItem Selected="True">预定情况</asp:ListItem><asp:ListItem>登记情况</asp:ListItem></asp:RadioButtonList></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">起始时间</asp:Label></td><td><asp:TextBox id="txtStartTime" runat="server" Width="150px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">结束时间</asp:Label></td><td><asp:TextBox id="txtEndTime" runat="server" Width="150px"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
