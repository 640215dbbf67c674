<%@ Page language="c#" Codebehind="plantdate_edit.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.ManufactureInfo.plantdate_edit" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>修改工厂日历</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="plantdate_edit" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0" style="FONT-SIZE: 9pt">
				<TR>
					<TD colSpan="4"><asp:Label id="Label8" runat="server">自所选日期（未选时为今天）起，以下每周各天设为公休日：</asp:Label></TD>
				</TR>
				<TR>
					<TD><asp:CheckBox id="CheckBox1" runat="server" Text="星期一"></asp:CheckBox></TD>
					<TD><asp:CheckBox id="CheckBox2" runat="server" Text="星期二"></asp:CheckBox></TD>
					<TD><asp:CheckBox id="CheckBox3" runat="server" Text="星期三"></asp:CheckBox></TD>
					<TD><asp:CheckBox id="CheckBox4" runat="server" Text="星期四"></asp:CheckBox></TD>
				</TR>
				<TR>
					<TD><asp:CheckBox id="CheckBox5" runat="server" Text="星期五"></asp:CheckBox></TD>
					<TD><asp:CheckBox id="CheckBox6" runat="server" Text="星期六"></asp:CheckBox></TD>
					<TD><asp:CheckBox id="CheckBox7" runat="server" Text="星期日"></asp:CheckBox></TD>
					<TD></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
