<%@ Page language="c#" Codebehind="application_stock_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.application_stock_main" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>办公用品采购明细</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="application_stock_main" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<asp:TextBox id="hiddenSelectRow" runat="server" style="DISPLAY:none"></asp:TextBox>
			<asp:TextBox id="txtSelection" runat="server" style="DISPLAY:none"></asp:TextBox>
			<asp:TextBox id="hideBox" runat="server" style="DISPLAY:none"></asp:TextBox>
			<asp:TextBox id="SelectFirstData" runat="server" style="DISPLAY:none"></asp:TextBox>
		</form>
	</body>
</HTML>
