<%@ Page language="c#" Codebehind="adjustmoney_left.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Adjust.adjustmoney_left" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>金额调整单</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="adjustmoney_left" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
