<%@ Page language="c#" Codebehind="public_filter_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Order.public_filter_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>生产订单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="public_filter_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif" Enabled="False"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnAdd" Text="添加" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnChoose" Text="选择" ImageUrl="~/images/choose.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnClear" Text="清除" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
				<TR>
					<TD>逻辑</TD>
					<TD>字段</TD>
					<TD>条件</TD>
					<TD>值</TD>
				</TR>
				<TR>
					<TD><asp:DropDownList id="ddlLogic" runat="server"><asp:ListItem Value=""></asp:ListItem><asp:ListItem Value=" and ">并且</asp:ListItem><asp:ListItem Value=" or ">或者</asp:ListItem></asp:DropDownList></TD>
					<TD><asp:DropDownList id="ddlField" runat="server"><asp:ListItem Value="物料编号">物料编号</asp:ListItem><asp:ListItem Value="物料名称">物料名称</asp:ListItem><asp:ListItem Value="物料规格">物料规格</asp:ListItem><asp:ListItem Value="物料序号">物料序号</asp:ListItem></asp:DropDownList></TD>
					<TD><asp:DropDownList id="ddlOperator" runat="server"><asp:ListItem Value="=" Text="="></asp:ListItem><asp:ListItem Value="&gt;" Text="&gt;"></asp:ListItem><asp:ListItem Value="&gt;=" Text="&gt;="></asp:ListItem><asp:ListItem Value="&lt;" Text="&lt;"></asp:ListItem><asp:ListItem Value="&lt;=" Text="&lt;="></asp:ListItem><asp:ListItem Value="!=" Text="!="></asp:ListItem><asp:ListItem Value=" like " Text="包含"></asp:ListItem></asp:DropDownList></TD>
					<TD><asp:TextBox id="txtFilterValue" runat="server" Width="110px"></asp:TextBox><asp:DropDownList id="ddlFieldMembers" runat="server" Visible="False" Width="110px"></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD colSpan="4">筛选字符串</TD>
				</TR>
				<TR>
					<TD colSpan="4"><asp:TextBox id="txtFilterClause" runat="server" TextMode="MultiLine" Rows="7" Width="100%"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<asp:TextBox id="TextBox2" runat="server" Visible="False"></asp:TextBox>
		</form>
	</body>
</HTML>
