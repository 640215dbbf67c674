<%@ Page language="c#" Codebehind="mpsmenu_middle.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsmenu_middle" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>mpsmenu_middle</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mpsmenu_middle" method="post" runat="server">
			<asp:DataList id="model_dltNumber" runat="server"></asp:DataList>
			<asp:DataList id="model_dltTitle" runat="server"></asp:DataList>
		</form>
	</body>
</HTML>
