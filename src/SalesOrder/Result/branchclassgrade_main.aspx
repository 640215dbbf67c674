<%@ Page language="c#" Codebehind="branchclassgrade_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Result.branchclassgrade_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>branchclassgrade_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="branchclassgrade_main" method="post" runat="server">
			<asp:Label id="txtYearName" runat="server"></asp:Label>
			<asp:Label id="txtclassName" runat="server"></asp:Label>
			<asp:Label id="txtproductName" runat="server"></asp:Label>
			<asp:TextBox id="txtdepartmentID" runat="server"></asp:TextBox>
			<asp:TextBox id="txtproductID" runat="server"></asp:TextBox>
			<asp:TextBox id="txtclassID" runat="server"></asp:TextBox>
			<asp:TextBox id="txtYearID" runat="server"></asp:TextBox>
			<asp:Label id="txtDepartmentName" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
