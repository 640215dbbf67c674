<%@ Page language="c#" Codebehind="personnelgrade_left.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Result.personnelgrade_left" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>personnelgrade_left</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="personnelgrade_left" method="post" runat="server">
			<asp:TextBox id="TextBox1" runat="server" style="DISPLAY: none"></asp:TextBox>
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<asp:TextBox id="TextBox2" runat="server" style="DISPLAY: none"></asp:TextBox>
			<asp:TextBox id="SelectFirstData" runat="server" style="DISPLAY: none"></asp:TextBox>
			<asp:TextBox id="SelectSecondData" runat="server" style="DISPLAY: none"></asp:TextBox>
		</form>
	</body>
</HTML>
