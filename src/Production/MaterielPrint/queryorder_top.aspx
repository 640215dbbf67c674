<%@ Page language="c#" Codebehind="queryorder_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.MaterielPrint.queryorder_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>限额领料查询</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击生产订单号：记下栏位名称，提交本页，由服务器打开选择对话框
		function DataGridPro_OnDblClick(name)
		{
			var f = document.forms["queryorder_top"];
			f.elements["HiddenCommon"].value = name;
			f.submit();
			return false;
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="queryorder_top" method="post" runat="server">
			<input type="hidden" name="HiddenCommon" value="">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnQuery" Text="查询" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR>
					<TD noWrap>查询方式：</TD>
					<TD><asp:DropDownList id="DDLKind" runat="server" AutoPostBack="True">
						<asp:ListItem Value="0" Selected="True">按生产订单</asp:ListItem>
						<asp:ListItem Value="1">按订单行</asp:ListItem>
					</asp:DropDownList></TD>
					<TD noWrap class="MustFillItem">生产订单号：</TD>
					<TD><asp:TextBox id="txtproduceID" runat="server" Width="110px"></asp:TextBox></TD>
					<TD noWrap>行号：</TD>
					<TD><asp:TextBox id="txtSeqID" runat="server" Width="50px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap>物料编号：</TD>
					<TD><asp:TextBox id="txtMaterielID" runat="server" Width="110px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap>物料名称：</TD>
					<TD><asp:TextBox id="txtMaterielName" runat="server" Width="110px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap>生产数量：</TD>
					<TD><asp:TextBox id="txtproduceNumber" runat="server" Width="60px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap>完工数量：</TD>
					<TD><asp:TextBox id="txtFinishNumber" runat="server" Width="60px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
