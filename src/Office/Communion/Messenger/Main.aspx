<%@ Page language="c#" Codebehind="Main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.Messenger.Main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>即时信息</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Main" method="post" runat="server">
			<TABLE cellSpacing="6" cellPadding="0" border="0">
				<TR><TD><A id="lnkAddContact" href="AddContactPage.aspx" target="_blank">添加联系人</A></TD></TR>
				<TR><TD><A id="lnkChat" href="Chat.aspx" target="_blank">即时聊天</A></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
