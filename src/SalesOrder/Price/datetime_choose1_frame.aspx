<%@ Page language="c#" Codebehind="datetime_choose1_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Price.datetime_choose1_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>datetime_choose1_frame</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="datetime_choose1_frame" method="post" runat="server">
			<asp:Button id="btnOK" runat="server" Text="确定"></asp:Button>
			<asp:Button id="btnExit" runat="server" Text="退出"></asp:Button>
			<asp:Calendar id="Calendar1" runat="server"></asp:Calendar>
		</form>
	</body>
</HTML>
