<%@ Page language="c#" Codebehind="inventory_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Purchasetask.inventory_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>进货检验任务生成</title>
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
		<form id="inventory_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 10px">
				<tr><td><asp:Label id="Label1" runat="server">起始检验单号</asp:Label></td><td><asp:TextBox id="txtStartTestOddNumber" runat="server" Width="120px"></asp:TextBox></td><td><asp:Label id="Label2" runat="server">行号</asp:Label></td><td><asp:TextBox id="txtRowNumber1" runat="server" Width="50px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">结束检验单号</asp:Label></td><td><asp:TextBox id="txtEndTestOddNumber" runat="server" Width="120px"></asp:TextBox></td><td><asp:Label id="Label4" runat="server">行号</asp:Label></td><td><asp:TextBox id="txtRowNumber2" runat="server" Width="50px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label5" runat="server">起始检验日期</asp:Label></td><td><asp:TextBox id="txtStartDate" runat="server" Width="120px"></asp:TextBox></td><td><asp:Label id="Label6" runat="server">结束检验日期</asp:Label></td><td><asp:TextBox id="txtEndDate" runat="server" Width="120px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label7" runat="server">验收单前缀</asp:Label></td><td><asp:TextBox id="txtRecivePrefix" runat="server" Width="120px"></asp:TextBox></td><td><asp:Label id="Label8" runat="server">收退单前缀</asp:Label></td><td><asp:TextBox id="txtQuitPrefix" runat="server" Width="120px"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
