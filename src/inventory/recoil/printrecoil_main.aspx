<%@ Page language="c#" Codebehind="printrecoil_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.recoil.printrecoil_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印倒冲报表</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		function TheForm()
		{
			return document.forms["printrecoil_main"];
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
		<form id="printrecoil_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">开始仓库：</asp:Label></TD>
					<TD><asp:TextBox id="txtStartDepot" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server">结束仓库：</asp:Label></TD>
					<TD><asp:TextBox id="txtEndDepot" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server">年　　份：</asp:Label></TD>
					<TD><asp:TextBox id="txtYear" runat="server" Width="80px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label4" runat="server">月　　份：</asp:Label></TD>
					<TD><asp:TextBox id="txtMonth" runat="server" Width="80px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label5" runat="server"></asp:Label></TD>
					<TD></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
