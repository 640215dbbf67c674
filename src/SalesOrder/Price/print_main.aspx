<%@ Page language="c#" Codebehind="print_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Price.print_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>print_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		function textbox_onfocus(t) { t.select(); }
		// 回车当作 Tab
		function txt_Onclick(t)
		{
			var e = window.event;
			if (e != null && e.keyCode == 13)
			{
				e.keyCode = 9;
				return false;
			}
			return true;
		}
		// 双击起止报价单号：隐藏字段置为 true 后回传，由服务器打开报价单选择
		function PostFlag(name)
		{
			var f = document.forms[0];
			f.elements[name].value = "true";
			f.submit();
		}
		function dblClick() { PostFlag("Dbl_BeginID"); }
		function dblClick1() { PostFlag("Dbl_EndID"); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="print_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="tblForm" cellSpacing="1" cellPadding="1" border="0" style="FONT-SIZE: 9pt">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">开始报价单号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtBeginQuoteID" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">结束报价单号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtEndQuoteID" runat="server"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
