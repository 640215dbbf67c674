<%@ Page language="c#" Codebehind="forecastplan_left_below.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpManage.forecastplan_left_below" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>forecastplan_left_below</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="forecastplan_left_below" method="post" runat="server">
			<asp:DataList id="DataList1" runat="server"></asp:DataList>
			<input type="hidden" id="hiddenValue" name="hiddenValue" value="" runat="server">
		</form>
	</body>
</HTML>
