<%@ Page language="c#" Codebehind="exchangerate.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.FinanceInfo.exchangerate" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>财务信息</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body MS_POSITIONING="GridLayout">
		<form id="exchangerate" method="post" runat="server">
		</form>
	</body>
</HTML>
