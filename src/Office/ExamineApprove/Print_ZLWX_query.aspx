<%@ Page language="c#" Codebehind="Print_ZLWX_query.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ExamineApprove.Print_ZLWX_query" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>查询条件</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Print_ZLWX_query" method="post" runat="server">
			<iewc:Toolbar id="f_toolbar" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="0" cellPadding="4" width="100%" border="0" style="FONT-SIZE: 9pt; MARGIN-TOP: 8px">
				<tr><td align="right" nowrap><asp:Label id="Label1" runat="server">开始日期</asp:Label></td><td><asp:TextBox id="txtStartDate" runat="server" Width="120px"></asp:TextBox></td></tr>
				<tr><td align="right" nowrap><asp:Label id="Label2" runat="server">结束日期</asp:Label></td><td><asp:TextBox id="txtEndDate" runat="server" Width="120px"></asp:TextBox></td></tr>
				<tr><td align="right" nowrap><asp:Label id="Label3" runat="server">车牌号码</asp:Label></td><td><asp:TextBox id="txtCarNO" runat="server" Width="120px"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
