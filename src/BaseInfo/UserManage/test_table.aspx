<%@ Page language="c#" Codebehind="test_table.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.UserManage.test_table" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>test_table</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="test_table" method="post" runat="server" enctype="multipart/form-data">
			<INPUT id="File1" type="file" name="File1" runat="server">
			<asp:Button id="Button1" runat="server" Text="上传"></asp:Button>
		</form>
	</body>
</HTML>
