<%@ Page language="c#" Codebehind="goodsNumber_choose_filter_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.common.goodsNumber_choose_filter_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>筛选</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="goodsNumber_choose_filter_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif" Enabled="False"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnAdd" Text="添加" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnChoose" Text="选择" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnClear" Text="清除" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0">
				<TR>
					<TD>逻辑</TD>
					<TD>字段</TD>
					<TD>条件</TD>
					<TD>值</TD>
				</TR>
				<TR>
					<TD><asp:DropDownList id="ddlLogic" runat="server"><asp:ListItem Value=""></asp:ListItem><asp:ListItem Value=" and ">并且</asp:ListItem><asp:ListItem Value=" or ">或者</asp:ListItem></asp:DropDownList></TD>
					<TD><asp:DropDownList id="ddlField" runat="server" AutoPostBack="True"></asp:DropDownList></TD>
					<TD><asp:DropDownList id="ddlOperator" runat="server"><asp:ListItem Value="=" Text="="></asp:ListItem><asp:ListItem Value=">" Text=">"></asp:ListItem><asp:ListItem Value=">=" Text=">="></asp:ListItem><asp:ListItem Value="<" Text="<"></asp:ListItem><asp:ListItem Value="<=" Text="<="></asp:ListItem><asp:ListItem Value="!=" Text="!="></asp:ListItem><asp:ListItem Value=" like " Text="包含"></asp:ListItem></asp:DropDownList></TD>
					<TD><asp:TextBox id="txtFilterValue" runat="server" Width="110px"></asp:TextBox><asp:DropDownList id="ddlFieldMembers" runat="server" Visible="False" Width="110px"></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD colSpan="4">筛选字符串</TD>
				</TR>
				<TR>
					<TD colSpan="4"><asp:TextBox id="txtFilterClause" runat="server" TextMode="MultiLine" Rows="7" Width="100%"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
