<%@ Page language="c#" Codebehind="moneyclass_edit_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.FinanceInfo.moneyclass_edit_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>修改货币种类</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="moneyclass_edit_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label1" runat="server">货币名称</asp:Label></TD>
					<TD><asp:TextBox id="txtMoneyName" runat="server" Width="150px"></asp:TextBox><font color="red">*</font></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label2" runat="server">货币符号</asp:Label></TD>
					<TD><asp:TextBox id="txtMoneySign" runat="server" Width="150px"></asp:TextBox><font color="red">*</font></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label3" runat="server">折算方式</asp:Label></TD>
					<TD><asp:DropDownList id="drpMoneyMethod" runat="server" Width="150px"><asp:ListItem Value="True">外币*汇率=本位币</asp:ListItem><asp:ListItem Value="False">外币/汇率=本位币</asp:ListItem></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label4" runat="server">汇率位数</asp:Label></TD>
					<TD><asp:TextBox id="txtMoneyBit" runat="server" Width="150px"></asp:TextBox><font color="red">*</font></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label5" runat="server">最大误差</asp:Label></TD>
					<TD><asp:TextBox id="txtMoneyError" runat="server" Width="150px"></asp:TextBox><font color="red">*</font></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label6" runat="server">是否使用</asp:Label></TD>
					<TD><asp:RadioButtonList id="radUserOrNot" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="1">已使用</asp:ListItem><asp:ListItem Value="0">未使用</asp:ListItem></asp:RadioButtonList></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
