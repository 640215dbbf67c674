<%@ Page language="c#" Codebehind="Print_ZLWX.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ExamineApprove.Print_ZLWX" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>车辆维修登记</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Print_ZLWX" method="post" runat="server">
			<div id="backDiv" runat="server" style="FONT-SIZE: 9pt"></div>
		</form>
	</body>
</HTML>
