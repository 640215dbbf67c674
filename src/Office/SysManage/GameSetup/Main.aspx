<%@ Page language="c#" Codebehind="Main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.GameSetup.Main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>Main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Main" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:TextBox id="txtMenuName" runat="server"></asp:TextBox>
			<asp:TextBox id="txtFileName" runat="server"></asp:TextBox>
			<asp:TextBox id="txtImageUrl" runat="server"></asp:TextBox>
			<asp:TextBox id="txtBriefContent" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDetailedContent" runat="server"></asp:TextBox>
		</form>
	</body>
</HTML>
