<%@ Page language="c#" Codebehind="checkrecoil_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.recoil.checkrecoil_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>倒冲检查</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击：记下要选的格子，提交后由服务器打开选择对话框
		function DataGridPro_OnDblClick(name)
		{
			var f = document.forms["checkrecoil_top"];
			f.elements["HiddenCommon"].value = name;
			f.submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="checkrecoil_top" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnQuery" Text="查询" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEdit" Text="修改" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="ToolbarEdit" runat="server" Width="100%" Visible="False">
				<iewc:ToolbarButton id="btnOK" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnQuit" Text="放弃" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="2" cellPadding="0" border="0">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">年份：</asp:Label></TD>
					<TD><asp:TextBox id="txtYear" runat="server" Width="60px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server">月份：</asp:Label></TD>
					<TD><asp:TextBox id="txtMonth" runat="server" Width="40px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server">仓库编号：</asp:Label></TD>
					<TD><asp:TextBox id="txtDepot" runat="server" Width="100px" ToolTip="双击选择"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label5" runat="server">物料编号：</asp:Label></TD>
					<TD><asp:TextBox id="txtThing" runat="server" Width="120px" ToolTip="双击选择"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label3" runat="server">（列出编号大于或等于所填的仓库和物料）</asp:Label></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
