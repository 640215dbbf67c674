<%@ Page language="c#" Codebehind="create_main_topShow.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Productiontask.create_main_topShow" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>create_main_topShow</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="create_main_topShow" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:TextBox id="txtPrefix" runat="server"></asp:TextBox>
			<asp:TextBox id="txtScrapOddNumber" runat="server"></asp:TextBox>
			<asp:TextBox id="txtScrapDate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStatus" runat="server"></asp:TextBox>
		</form>
	</body>
</HTML>
