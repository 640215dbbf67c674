<%@ Page language="c#" Codebehind="DayPlan_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.DayPlan_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>日程安排</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="DayPlan_main" method="post" runat="server">
			<asp:Calendar id="Calendar1" runat="server" Width="100%" Height="360px" Font-Size="9pt" ShowNextPrevMonth="False"
				BorderColor="DarkGray" DayNameFormat="Short">
				<SelectedDayStyle BackColor="#316AC5" ForeColor="White"></SelectedDayStyle>
				<TitleStyle BackColor="WhiteSmoke"></TitleStyle>
				<OtherMonthDayStyle ForeColor="Gray"></OtherMonthDayStyle>
			</asp:Calendar>
		</form>
	</body>
</HTML>
