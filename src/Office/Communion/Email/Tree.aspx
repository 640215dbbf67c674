<%@ Page language="c#" Codebehind="Tree.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.Email.Tree" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>邮箱</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
	</HEAD>
	<body leftMargin="6" topMargin="6">
		<form id="Tree" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" border="0">
				<TR><TD><A id="lnkWelcome" href="Main.aspx" target="main">邮件概况</A></TD></TR>
				<TR><TD><A id="lnkInBox" href="InBox.aspx" target="main">收件箱</A></TD></TR>
				<TR><TD><A id="lnkOutBox" href="OutBox.aspx" target="main">发件箱</A></TD></TR>
				<TR><TD><A id="lnkAOutBox" href="A_OutBox.aspx" target="main">已发送邮件</A></TD></TR>
				<TR><TD><A id="lnkDraft" href="Draft.aspx" target="main">草稿箱</A></TD></TR>
				<TR><TD><A id="lnkRubbish" href="Rubbish.aspx" target="main">废件箱</A></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
