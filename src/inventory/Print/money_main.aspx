<%@ Page language="c#" Codebehind="money_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.print.money_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>金额报表</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="money_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="../../images/yes.png"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 8px">
				<TR><TD colSpan="2"><asp:Label id="Label6" runat="server">按交易年月打印各物料的库存金额</asp:Label></TD></TR>
				<TR><TD noWrap><asp:Label id="Label5" runat="server">年份：</asp:Label></TD><TD><asp:TextBox id="txtYear" runat="server" Width="60px"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label4" runat="server">月份：</asp:Label></TD><TD><asp:TextBox id="txtMonth" runat="server" Width="40px"></asp:TextBox></TD></TR>
				<TR><TD colSpan="2"><asp:CheckBox id="CheckBox1" runat="server" Text="显示明细"></asp:CheckBox></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
