<%@ Page language="c#" Codebehind="create_remark_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Petition.create_remark_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>create_remark_frame</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="create_remark_frame" method="post" runat="server">
			<asp:TextBox id="txtDepartmentCode" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStockPerson" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStockNum" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStockData" runat="server"></asp:TextBox>
			<asp:TextBox id="txtPrePrefix" runat="server"></asp:TextBox>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:TextBox id="TextBox1" runat="server"></asp:TextBox>
			<asp:Literal id="Literal1" runat="server"></asp:Literal>
		</form>
	</body>
</HTML>
