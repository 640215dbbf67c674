<%@ Page language="c#" Codebehind="mpscount_hidden.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpscount_hidden" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>MPS计算</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mpscount_hidden" method="post" runat="server">
			<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="True"></asp:DataGrid>
			<asp:Label id="Label1" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
