<%@ Page language="c#" Codebehind="WriteArticle.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.Forum.WriteArticle" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>发表文章</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="WriteArticle" method="post" runat="server">
			<iewc:Toolbar id="m_toolbar" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 6px" width="95%">
				<TR><TD noWrap><asp:Label id="Label1" runat="server" CssClass="MustFillItem">标题：</asp:Label></TD>
					<TD><asp:TextBox id="m_title" runat="server" Width="100%"></asp:TextBox></TD></TR>
				<TR><TD noWrap vAlign="top"><asp:Label id="Label2" runat="server">内容：</asp:Label></TD>
					<TD><asp:TextBox id="m_content" runat="server" TextMode="MultiLine" Rows="12" Width="100%"></asp:TextBox></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
