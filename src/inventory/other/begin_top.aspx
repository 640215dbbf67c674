<%@ Page language="c#" Codebehind="begin_top1.cs" AutoEventWireup="false" Inherits="brametra.inventory.other.begin_top1" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>期初设置</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击仓库编号：记下要选的内容，提交后由服务器打开仓库选择
		function TextBoxCommon_onDblClick(kind)
		{
			document.forms["begin_top"].elements["HiddenCommon"].value = kind;
			document.forms["begin_top"].submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="begin_top" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnQuery" Text="查询" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnAdd" Text="增加" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEdit" Text="修改" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="ToolbarAdd" runat="server" Width="100%" Visible="False">
				<iewc:ToolbarButton id="btnAddSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnAddCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="ToolbarEdit" runat="server" Width="100%" Visible="False">
				<iewc:ToolbarButton id="btnEditSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEditCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="2" cellPadding="0" border="0" style="MARGIN-LEFT: 6px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server" CssClass="MustFillItem">仓库编号：</asp:Label></TD>
					<TD><asp:TextBox id="txtDepot" runat="server" Width="140px" AutoPostBack="True" title="请双击选择仓库"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server" CssClass="MustFillItem">年度：</asp:Label></TD>
					<TD><asp:TextBox id="txtYear" runat="server" Width="50px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label3" runat="server" CssClass="MustFillItem">月份：</asp:Label></TD>
					<TD><asp:TextBox id="txtMonth" runat="server" Width="30px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server">（双击仓库编号选择仓库）</asp:Label></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
