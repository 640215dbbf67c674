<%@ Page language="c#" Codebehind="Main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.Email.Main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>邮箱</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Main" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" border="0">
				<TR><TD>邮箱</TD><TD>新</TD><TD>共</TD></TR>
				<TR><TD><A href="InBox.aspx" target="main">收件箱</A></TD><TD><asp:Label id="inboxNew" runat="server"></asp:Label></TD><TD><asp:Label id="inboxTotal" runat="server"></asp:Label></TD></TR>
				<TR><TD><A href="OutBox.aspx" target="main">发件箱</A></TD><TD><asp:Label id="outboxNew" runat="server"></asp:Label></TD><TD><asp:Label id="outboxTotal" runat="server"></asp:Label></TD></TR>
				<TR><TD><A href="A_OutBox.aspx" target="main">已发送邮件</A></TD><TD><asp:Label id="a_outboxNew" runat="server"></asp:Label></TD><TD><asp:Label id="a_outboxTotal" runat="server"></asp:Label></TD></TR>
				<TR><TD><A href="Draft.aspx" target="main">草稿箱</A></TD><TD><asp:Label id="draftNew" runat="server"></asp:Label></TD><TD><asp:Label id="draftTotal" runat="server"></asp:Label></TD></TR>
				<TR><TD><A href="Rubbish.aspx" target="main">废件箱</A></TD><TD><asp:Label id="deleteNew" runat="server"></asp:Label></TD><TD><asp:Label id="deleteTotal" runat="server"></asp:Label></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
