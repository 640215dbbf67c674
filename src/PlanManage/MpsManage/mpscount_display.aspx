<%@ Page language="c#" Codebehind="mpscount_display.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpscount_display" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>MPS计算</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mpscount_display" method="post" runat="server">
			<asp:Label id="lblDisp" runat="server" Visible="False" Font-Size="10pt" ForeColor="Blue">正在计算主生产计划，请稍候……</asp:Label>
			<asp:Button id="Button1" runat="server" Text="计算" Visible="False"></asp:Button>
		</form>
	</body>
</HTML>
