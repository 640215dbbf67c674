<%@ Page language="c#" Codebehind="plantdate_calendar_frame1.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.ManufactureInfo.plantdate_calendar_frame1" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>选择日历结束日期</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="plantdate_calendar_frame1" method="post" runat="server">
			<asp:Calendar id="Calendar1" runat="server" Width="100%" Font-Size="9pt" BorderColor="#999999" BackColor="White" DayNameFormat="Shortest" CellPadding="2">
				<TodayDayStyle BackColor="#CCCCCC"></TodayDayStyle>
				<SelectedDayStyle Font-Bold="True" ForeColor="White" BackColor="#666666"></SelectedDayStyle>
				<TitleStyle Font-Bold="True" BackColor="#999999"></TitleStyle>
			</asp:Calendar>
			<P align="center">
				<asp:Button id="Button1" runat="server" Text="确定" Width="60px"></asp:Button>&nbsp;
				<asp:Button id="Button2" runat="server" Text="取消" Width="60px"></asp:Button>
			</P>
		</form>
	</body>
</HTML>
