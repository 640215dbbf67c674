<%@ Page language="c#" Codebehind="carryPlan_date_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.ProductionPlan.carryPlan_date_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>选择日期</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="carryPlan_date_frame" method="post" runat="server">
			<asp:Calendar id="Calendar1" runat="server"></asp:Calendar>
		</form>
	</body>
</HTML>
