<%@ Page language="c#" Codebehind="writeEmail.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.Email.WriteEmail" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>WriteEmail</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="WriteEmail" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:TextBox id="txtReceiver" runat="server"></asp:TextBox>
			<asp:TextBox id="txtCopy" runat="server"></asp:TextBox>
			<asp:TextBox id="txtSecretCopy" runat="server"></asp:TextBox>
			<asp:TextBox id="txtAttach" runat="server"></asp:TextBox>
			<asp:TextBox id="txtSubject" runat="server"></asp:TextBox>
			<asp:TextBox id="txtContent" runat="server"></asp:TextBox>
			<input type="file" id="AttachFile" name="AttachFile" runat="server">
			<iewc:Toolbar id="f_toolbar" runat="server" Width="100%">
			</iewc:Toolbar>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
			</iewc:Toolbar>
			<iewc:Toolbar id="Toolbar2" runat="server" Width="100%">
			</iewc:Toolbar>
			<input type="hidden" id="HidEmailNO" name="HidEmailNO" runat="server">
		</form>
	</body>
</HTML>
