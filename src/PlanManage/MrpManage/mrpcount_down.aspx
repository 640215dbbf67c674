<%@ Page language="c#" Codebehind="mrpcount_down.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpManage.mrpcount_down" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>mrpcount_down</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mrpcount_down" method="post" runat="server">
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:RadioButtonList id="rblPlant" runat="server"></asp:RadioButtonList>
			<asp:RadioButtonList id="rblAnalyze" runat="server"></asp:RadioButtonList>
			<asp:RadioButtonList id="rblZero" runat="server"></asp:RadioButtonList>
			<asp:RadioButtonList id="rblEffectDate" runat="server"></asp:RadioButtonList>
			<asp:RadioButtonList id="rblRate" runat="server"></asp:RadioButtonList>
			<asp:RadioButtonList id="rblSafe" runat="server"></asp:RadioButtonList>
			<asp:RadioButtonList id="rblAvailable" runat="server"></asp:RadioButtonList>
			<asp:RadioButtonList id="rblDate" runat="server"></asp:RadioButtonList>
			<asp:Label id="Label1" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
