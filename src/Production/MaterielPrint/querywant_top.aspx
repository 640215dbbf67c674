<%@ Page language="c#" Codebehind="querywant_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.MaterielPrint.querywant_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>领料需求查询</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 隐藏栏位（服务器以 RegisterHiddenField 登记）赋值，返回本页表单
		function HiddenSet(name, value)
		{
			var f = document.forms[0];
			if (f.elements[name])
				f.elements[name].value = value;
			return f;
		}
		// 双击栏位：记下栏位名称，提交本页，由服务器打开选择对话框
		function DataGridPro_OnDblClick(name)
		{
			HiddenSet("HiddenCommon", name).submit();
			return false;
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="querywant_top" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarDropDownList id="DDLKind">
					<asp:ListItem Value="0">按生产订单</asp:ListItem>
					<asp:ListItem Value="1">按订单范围</asp:ListItem>
				</iewc:ToolbarDropDownList>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnQuery" Text="查询" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">生产订单号：</asp:Label><asp:Label id="Label4" runat="server">起始生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtStartNumber" runat="server" Width="110px" AutoPostBack="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label5" runat="server">行号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox2" runat="server" Width="50px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server" ForeColor="Gray">当前订单：</asp:Label><asp:Label id="Label3" runat="server"></asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label6" runat="server">结束生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtEndNumber" runat="server" Width="110px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label7" runat="server">行号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox4" runat="server" Width="50px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
