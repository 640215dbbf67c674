<%@ Page language="c#" Codebehind="Help.aspx.cs" AutoEventWireup="false" Inherits="brametra.CommonPage.Help" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>帮助</title>
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<body MS_POSITIONING="FlowLayout">
		<form id="Help" method="post" runat="server">
			<P align="center"><asp:Label id="lblTitle" runat="server" Font-Bold="True" Font-Size="12pt">帮助</asp:Label></P>
			<P style="FONT-SIZE: 10pt; MARGIN: 10px"><asp:Label id="lblContent" runat="server"></asp:Label></P>
		</form>
	</body>
</HTML>
