<%@ Page language="c#" Codebehind="recalculation01.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.BomPlan.recalculation01" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>重计算</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="recalculation01" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
			</iewc:Toolbar>
			<P style="MARGIN: 10px">按产品结构重新计算供需计划。</P>
		</form>
	</body>
</HTML>
