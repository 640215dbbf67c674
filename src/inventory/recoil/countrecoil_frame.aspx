<%@ Page language="c#" Codebehind="countrecoil_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.recoil.countrecoil_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>倒冲计算</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		function TheForm()
		{
			return document.forms["countrecoil_frame"];
		}
		// 双击：记下要选的格子，提交后由服务器打开选择对话框
		function DataGridPro_OnDblClick(name)
		{
			var f = TheForm();
			f.elements["HiddenCommon"].value = name;
			f.submit();
			return false;
		}
		function TextBoxCommon_OnDblClick(name)
		{
			return DataGridPro_OnDblClick(name);
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="countrecoil_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">年　　份：</asp:Label></TD>
					<TD><asp:TextBox id="txtYear" runat="server" Width="80px" AutoPostBack="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server">月　　份：</asp:Label></TD>
					<TD><asp:TextBox id="txtMonth" runat="server" Width="80px" AutoPostBack="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server">开始日期：</asp:Label></TD>
					<TD><asp:TextBox id="txtStartDate" runat="server" Width="140px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label4" runat="server">结束日期：</asp:Label></TD>
					<TD><asp:TextBox id="txtEndDate" runat="server" Width="140px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label5" runat="server">仓库编号：</asp:Label></TD>
					<TD><asp:TextBox id="txtDepot" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
