<%@ Page language="c#" Codebehind="bomtech_c.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.bomtech_c" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>产品结构工艺</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="bomtech_c" method="post" runat="server">
			<asp:Label id="Label1" runat="server">物料编号</asp:Label>
			<asp:TextBox id="TextBox1" runat="server" ReadOnly="True" Width="160px"></asp:TextBox>
		</form>
	</body>
</HTML>
