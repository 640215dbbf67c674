<%@ Page language="c#" Codebehind="plantdate_add_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.ManufactureInfo.plantdate_add_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>增加工厂日历</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 双击日历结束日期：在本框架中打开日期选择页，选定后回到本页
			function tb2_dblclick()
			{
				window.location="plantdate_calendar_frame1.aspx";
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="plantdate_add_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0" style="FONT-SIZE: 9pt">
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label1" runat="server">日历开始日期</asp:Label></TD>
					<TD><asp:TextBox id="txtDateBegin" runat="server" Width="150px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label2" runat="server">日历结束日期</asp:Label></TD>
					<TD><asp:TextBox id="txtDateEnd" runat="server" Width="150px" ToolTip="双击选择日期"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label3" runat="server">每周公休日</asp:Label></TD>
					<TD><asp:CheckBox id="CheckBox6" runat="server" Text="星期六"></asp:CheckBox>&nbsp;<asp:CheckBox id="CheckBox7" runat="server" Text="星期日"></asp:CheckBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
