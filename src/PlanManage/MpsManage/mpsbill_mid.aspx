<%@ Page language="c#" Codebehind="mpsbill_mid.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsbill_mid" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>mpsbill_mid</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mpsbill_mid" method="post" runat="server">
			<asp:DataList id="dltData" runat="server"></asp:DataList>
			<asp:DataList id="dltTitle" runat="server"></asp:DataList>
		</form>
	</body>
</HTML>
