<%@ Page language="c#" Codebehind="timecard_main_out.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.timecard_main_out" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>外出登记</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="timecard_main_out" method="post" runat="server">
			<asp:Label id="LableShow" runat="server" Visible="False"></asp:Label>
			<table>
				<tr><td><asp:Label id="Label1" runat="server">外出起始时间</asp:Label></td><td><asp:TextBox id="txtStartTime" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">外出截止时间</asp:Label></td><td><asp:TextBox id="txtEndTime" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">外出原因</asp:Label></td><td><asp:TextBox id="txtReason" runat="server" TextMode="MultiLine" Rows="3" Width="300px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label4" runat="server">请示领导</asp:Label></td><td><asp:DropDownList id="ddlAskLeader" runat="server"></asp:DropDownList></td></tr>
			</table>
		</form>
	</body>
</HTML>
