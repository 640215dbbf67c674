<%@ Page language="c#" Codebehind="main_info_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.carInfoManage.main_info_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>main_info_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="main_info_main" method="post" runat="server">
			<img id="image" name="image" runat="server">
			<span id="CarName" runat="server"></span>
			<span id="NowState" runat="server"></span>
			<span id="CarNum" runat="server"></span>
			<span id="CarType" runat="server"></span>
			<span id="address" runat="server"></span>
			<span id="SendPart" runat="server"></span>
			<span id="FactoryNum" runat="server"></span>
			<span id="EngineNum" runat="server"></span>
			<span id="CarShelfNum" runat="server"></span>
			<span id="TotalQuality" runat="server"></span>
			<span id="CheckQuality" runat="server"></span>
			<span id="backCustom" runat="server"></span>
			<span id="forCustom" runat="server"></span>
			<span id="LonginTime" runat="server"></span>
			<span id="SendTime" runat="server"></span>
			<span id="PurchaseFee" runat="server"></span>
			<span id="CarHost" runat="server"></span>
			<span id="UsedOilPerHKM" runat="server"></span>
		</form>
	</body>
</HTML>
