<%@ Page language="c#" Codebehind="balance_add_right.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.FinanceInfo.balance_add_right" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>增加结算方式</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="balance_add_right" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnNext" Text="下一条" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label1" runat="server">结算编号</asp:Label></TD>
					<TD><asp:TextBox id="txtID" runat="server" Width="150px"></asp:TextBox><font color="red">*</font></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label2" runat="server">结算名称</asp:Label></TD>
					<TD><asp:TextBox id="txtName" runat="server" Width="150px"></asp:TextBox><font color="red">*</font></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label3" runat="server">管理标志</asp:Label></TD>
					<TD><asp:RadioButtonList id="radManageID" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:RadioButtonList></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
