<%@ Page language="c#" Codebehind="Create_quert_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Quaere.create_quert_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>筛选</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击：记下双击的是哪一栏，回发本页，由服务器打开供应商或物料的选择对话框
		function TextBoxCommon_OnDblClick(kind)
		{
			var f = document.forms["create_quert_main"];
			f.elements["HiddenCommon"].value = kind;
			f.submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="create_quert_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">起始供应商编号</asp:Label></TD>
					<TD><asp:TextBox id="txtStartProvider" runat="server" Width="140px" ToolTip="双击选择"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server" CssClass="MustFillItem">结束供应商编号</asp:Label></TD>
					<TD><asp:TextBox id="txtEndProvider" runat="server" Width="140px" ToolTip="双击选择"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server">起始物料编号</asp:Label></TD>
					<TD><asp:TextBox id="txtStartGoods" runat="server" Width="140px" ToolTip="双击选择"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label4" runat="server" CssClass="MustFillItem">结束物料编号</asp:Label></TD>
					<TD><asp:TextBox id="txtEndGoods" runat="server" Width="140px" ToolTip="双击选择"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
