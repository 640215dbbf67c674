<%@ Page language="c#" Codebehind="techquery_txtFromDblData_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardRouting.techquery_txtFromDblData_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>物料选择</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<style>
		#Label1:before { content: "总页数--当前页：" }
		</style>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="techquery_txtFromDblData_frame" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="True" EnableViewState="False" Font-Size="9pt"></asp:DataGrid>
		</form>
	</body>
</HTML>
