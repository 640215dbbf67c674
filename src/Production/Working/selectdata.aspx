<%@ Page language="c#" Codebehind="selectdata.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Working.selectdata" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>日期选择</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="selectdata" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" border="0" align="center">
				<TR>
					<TD colSpan="2">
						<asp:Calendar id="Calendar1" runat="server" BorderColor="#999999" BackColor="White" Font-Size="9pt" CellPadding="2">
							<TodayDayStyle BackColor="#CCCCCC"></TodayDayStyle>
							<SelectedDayStyle Font-Bold="True" ForeColor="White" BackColor="#666666"></SelectedDayStyle>
							<TitleStyle Font-Bold="True" BackColor="#CCCCCC"></TitleStyle>
						</asp:Calendar></TD>
				</TR>
				<TR>
					<TD align="center"><asp:Button id="Button1" runat="server" Text="确定" Width="60px"></asp:Button></TD>
					<TD align="center"><asp:Button id="Button2" runat="server" Text="取消" Width="60px"></asp:Button></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
