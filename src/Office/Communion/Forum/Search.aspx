<%@ Page language="c#" Codebehind="Search.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.Forum.Search" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>版内查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Search" method="post" runat="server">
			<iewc:Toolbar id="m_toolbar" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 6px">
				<TR><TD noWrap><asp:Label id="Label1" runat="server">作者：</asp:Label></TD><TD><asp:TextBox id="m_author" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label2" runat="server">标题：</asp:Label></TD><TD><asp:TextBox id="m_title" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label3" runat="server">内容：</asp:Label></TD><TD><asp:TextBox id="m_content" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label4" runat="server">最近天数：</asp:Label></TD><TD><asp:TextBox id="m_period" runat="server"></asp:TextBox></TD></TR>
				<TR><TD colSpan="2"><asp:Label id="Label5" runat="server">符合任一条件的文章都列出。</asp:Label></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
