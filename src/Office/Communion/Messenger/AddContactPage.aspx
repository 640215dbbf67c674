<%@ Page language="c#" Codebehind="AddContactPage.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.Messenger.AddContactPage" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>添加联系人</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="AddContactPage" method="post" runat="server">
			<TABLE cellSpacing="6" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR><TD>
					<span id="DIV2" runat="server">请输入要添加的联系人的用户帐号：</span>
					<span id="DIV1" runat="server">联系人已添加到您的联系人列表中。</span>
				</TD></TR>
				<TR><TD><input type="text" id="contact" name="contact" runat="server"></TD></TR>
				<TR><TD>
					<input type="button" id="next" name="next" value="下一步" runat="server">
					<input type="button" id="ok" name="ok" value="完成" runat="server" disabled onclick="window.close()">
				</TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
