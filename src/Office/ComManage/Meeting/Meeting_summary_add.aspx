<%@ Page language="c#" Codebehind="Meeting_summary_add.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.Meeting.Meeting_summary_add" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>Meeting_summary_add</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Meeting_summary_add" method="post" runat="server">
			<asp:TextBox id="txtContent" runat="server"></asp:TextBox>
			<asp:Label id="Label9" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:TextBox id="txtTitle" runat="server"></asp:TextBox>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<iewc:Toolbar id="f_toolbar" runat="server" Width="100%">
			</iewc:Toolbar>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<input type="file" id="inputAttach1" name="inputAttach1" runat="server">
			<input type="file" id="inputAttach2" name="inputAttach2" runat="server">
			<input type="file" id="inputAttach3" name="inputAttach3" runat="server">
			<span id="theFieldset" runat="server"></span>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:Label id="LbeMeetingSubject" runat="server"></asp:Label>
			<asp:Label id="LbeMeetingName" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
