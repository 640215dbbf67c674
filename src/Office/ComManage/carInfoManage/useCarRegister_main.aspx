<%@ Page language="c#" Codebehind="useCarRegister_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.carInfoManage.useCarRegister_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>useCarRegister_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="useCarRegister_main" method="post" runat="server">
			<span id="Registe" runat="server"></span>
			<span id="Register" runat="server"></span>
			<span id="CarUser" runat="server"></span>
			<span id="CallNum" runat="server"></span>
			<span id="CarEvent" runat="server"></span>
			<span id="RoadUsed" runat="server"></span>
			<span id="beginTime" runat="server"></span>
			<span id="EndTime" runat="server"></span>
			<span id="PersonNum" runat="server"></span>
			<span id="House" runat="server"></span>
		</form>
	</body>
</HTML>
