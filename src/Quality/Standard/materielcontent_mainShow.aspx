<%@ Page language="c#" Codebehind="materielcontent_mainShow.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Standard.materielcontent_mainShow" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>materielcontent_mainShow</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="materielcontent_mainShow" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:CheckBox id="IsTest" runat="server"></asp:CheckBox>
			<asp:TextBox id="txtContentNumber" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDescription1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDescription2" runat="server"></asp:TextBox>
			<asp:TextBox id="txtACQualityLevel" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStandardNumber" runat="server"></asp:TextBox>
			<asp:TextBox id="txtmaterielNumber" runat="server"></asp:TextBox>
			<asp:TextBox id="txtmaterielName" runat="server"></asp:TextBox>
			<asp:TextBox id="txtmaterielSpec" runat="server"></asp:TextBox>
			<asp:Label id="Label8" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
