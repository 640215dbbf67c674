<%@ Page language="c#" Codebehind="Productdefine_Main.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.FeaturesOption.productdefine_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>productdefine_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="productdefine_main" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:TextBox id="TextBox1" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox2" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox3" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox4" runat="server"></asp:TextBox>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:DropDownList id="DropDownList1" runat="server" AutoPostBack="True"></asp:DropDownList>
			<asp:Label id="LabRBL" runat="server"></asp:Label>
			<asp:RadioButtonList id="rbtnlst_OR_NOT_AND" runat="server"></asp:RadioButtonList>
		</form>
	</body>
</HTML>
