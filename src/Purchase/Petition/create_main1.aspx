<%@ Page language="c#" Codebehind="create_main1.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Petition.create_main1" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>create_main1</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="create_main1" method="post" runat="server">
			<asp:Button id="Button1" runat="server" Text="Button1"></asp:Button>
			<asp:Literal id="Literal1" runat="server"></asp:Literal>
			<asp:TextBox id="txtStockNum" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStockData" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStockPerson" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDepartmentCode" runat="server"></asp:TextBox>
			<asp:TextBox id="txtPrePrefix" runat="server"></asp:TextBox>
		</form>
	</body>
</HTML>
