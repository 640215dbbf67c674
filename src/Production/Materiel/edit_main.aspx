<%@ Page language="c#" Codebehind="edit_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Materiel.edit_main" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>edit_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="edit_main" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<asp:TextBox id="txtcus" runat="server"></asp:TextBox>
			<asp:TextBox id="txtMname" runat="server"></asp:TextBox>
			<asp:TextBox id="txtseq" runat="server"></asp:TextBox>
			<asp:TextBox id="txtcount" runat="server"></asp:TextBox>
			<asp:TextBox id="txtMid" runat="server"></asp:TextBox>
			<asp:TextBox id="txtno" runat="server"></asp:TextBox>
		</form>
	</body>
</HTML>
