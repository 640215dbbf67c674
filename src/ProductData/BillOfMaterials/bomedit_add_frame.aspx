<%@ Page language="c#" Codebehind="bomedit_add_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.bomedit_add_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>产品结构维护</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="bomedit_add_frame" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:TextBox id="TextBox1" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox2" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox3" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox4" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox5" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox6" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox7" runat="server"></asp:TextBox>
			<asp:DropDownList id="DropDownList1" runat="server"></asp:DropDownList>
			<asp:CheckBox id="CheckBox1" runat="server"></asp:CheckBox>
		</form>
	</body>
</HTML>
