<%@ Page language="c#" Codebehind="help.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.EquipmentsInfo.help" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>帮助</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body MS_POSITIONING="FlowLayout">
		<form id="help" method="post" runat="server">
			<P align="center"><asp:Label id="lblTitle" runat="server" Font-Bold="True" Font-Size="12pt">帮助</asp:Label></P>
			<P style="FONT-SIZE: 10pt; MARGIN: 10px"><asp:Label id="lblContent" runat="server"></asp:Label></P>
		</form>
	</body>
</HTML>
