<%@ Page language="c#" Codebehind="Calendar_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.CommonUtility.comInterface.Calendar_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>选择日期</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" scroll="no" MS_POSITIONING="FlowLayout">
		<form id="Calendar_main" method="post" runat="server">
			<asp:Calendar id="Calendar1" runat="server" Width="100%" Font-Size="9pt" BorderColor="#999999" BackColor="White" DayNameFormat="Shortest" CellPadding="2">
				<TodayDayStyle BackColor="#CCCCCC"></TodayDayStyle>
				<SelectedDayStyle Font-Bold="True" ForeColor="White" BackColor="#666666"></SelectedDayStyle>
				<TitleStyle Font-Bold="True" BackColor="#999999"></TitleStyle>
			</asp:Calendar>
		</form>
	</body>
</HTML>
