<%@ Page language="c#" Codebehind="confirm_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Productiontask.confirm_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>生产检验确认</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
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
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="confirm_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 10px">
				<tr><td><asp:Label id="Label1" runat="server">起始单据单号</asp:Label></td><td><asp:TextBox id="txtStartOddNumber" runat="server" Width="120px"></asp:TextBox></td><td><asp:Label id="Label2" runat="server">结束单据单号</asp:Label></td><td><asp:TextBox id="txtEndOddNumber" runat="server" Width="120px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label5" runat="server">起始单据日期</asp:Label></td><td><asp:TextBox id="txtStartDate" runat="server" Width="120px"></asp:TextBox></td><td><asp:Label id="Label6" runat="server">结束单据日期</asp:Label></td><td><asp:TextBox id="txtEndDate" runat="server" Width="120px"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
