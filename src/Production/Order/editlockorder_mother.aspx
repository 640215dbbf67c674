<%@ Page language="c#" Codebehind="editlockorder_mother.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Order.editlockorder_mother" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>生产订单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="editlockorder_mother" method="post" runat="server">
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:TextBox id="txtSaleseq" runat="server"></asp:TextBox>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:Label id="Label9" runat="server"></asp:Label>
			<asp:Label id="Label10" runat="server"></asp:Label>
			<asp:Label id="Label11" runat="server"></asp:Label>
			<asp:Label id="Label12" runat="server"></asp:Label>
			<asp:Label id="Label16" runat="server"></asp:Label>
			<asp:Label id="Label17" runat="server"></asp:Label>
			<asp:Label id="Label18" runat="server"></asp:Label>
			<asp:TextBox id="txtno" runat="server"></asp:TextBox>
			<asp:TextBox id="txtseq" runat="server"></asp:TextBox>
			<asp:TextBox id="txtpart" runat="server"></asp:TextBox>
			<asp:TextBox id="txtprloc" runat="server"></asp:TextBox>
			<asp:TextBox id="txtuom" runat="server"></asp:TextBox>
			<asp:TextBox id="txtpartName" runat="server"></asp:TextBox>
			<asp:TextBox id="txtadvancedate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtreldate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtduedate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtqty" runat="server"></asp:TextBox>
			<asp:TextBox id="txtvendor" runat="server"></asp:TextBox>
			<asp:TextBox id="txtalcloc" runat="server"></asp:TextBox>
			<asp:Label id="Label19" runat="server"></asp:Label>
			<asp:TextBox id="txtSaleno" runat="server"></asp:TextBox>
			<asp:Label id="Label13" runat="server"></asp:Label>
			<asp:RadioButtonList id="RadioButtonList1" runat="server"></asp:RadioButtonList>
			<asp:TextBox id="txtprice" runat="server"></asp:TextBox>
			<asp:TextBox id="txtreason" runat="server"></asp:TextBox>
		</form>
	</body>
</HTML>
