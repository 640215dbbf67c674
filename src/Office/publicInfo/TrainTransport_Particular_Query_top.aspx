<%@ Page language="c#" Codebehind="TrainTransport_Particular_Query_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.publicInfo.TrainTransport_Particular_Query_top" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>TrainTransport_Particular_Query_top</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="TrainTransport_Particular_Query_top" method="post" runat="server">
			<asp:TextBox id="TextBox1" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox4" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox6" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox9" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox2" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox7" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox3" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox5" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox8" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox10" runat="server"></asp:TextBox>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:Label id="Label9" runat="server"></asp:Label>
			<asp:Label id="Label10" runat="server"></asp:Label>
			<asp:Label id="Label11" runat="server"></asp:Label>
			<asp:Label id="Label12" runat="server"></asp:Label>
			<asp:Label id="Label13" runat="server"></asp:Label>
			<asp:Label id="Label14" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
