<%@ Page language="c#" Codebehind="Bylaw1.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SignificantInfo.Bylaw1" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>规章制度</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Bylaw1" method="post" runat="server">
			<h3 align="center">规章制度</h3>
			<p align="center">公司规章制度请在“规章制度”中查阅和维护。</p>
		</form>
	</body>
</HTML>
