<%@ Page language="c#" Codebehind="querystatus_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Order.querystatusstatus_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>querystatusstatus_top</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击：置标志后提交，由服务器打开选择窗口（日期、销售订单、客户）
		function dblClick() { document.all.Dbl_BeginID.value = "true"; document.forms["querystatus_top"].submit(); }
		function dblClick1() { document.all.Dbl_EndID.value = "true"; document.forms["querystatus_top"].submit(); }
		// 输入框：取得焦点时选中原值；按键照常输入
		function textbox_onfocus(t) { t.select(); }
		function txt_Onclick(t) { return true; }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="querystatus_top" method="post" runat="server">
			<input type="hidden" name="Dbl_BeginID" value="false"> <input type="hidden" name="Dbl_EndID" value="false">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSearch" Text="搜索" ImageUrl="~/images/search.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnFilter" Text="筛选" ImageUrl="~/images/filter.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnQuery" Text="查询" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:Label id="Label1" runat="server">状态：</asp:Label>
			<asp:CheckBox id="cbxNA" runat="server" AutoPostBack="True" Text="未审核"></asp:CheckBox>
			<asp:CheckBox id="cbxOP" runat="server" AutoPostBack="True" Text="已审核"></asp:CheckBox>
			<asp:CheckBox id="cbxSH" runat="server" AutoPostBack="True" Text="出货未完"></asp:CheckBox>
			<asp:CheckBox id="cbxCL" runat="server" AutoPostBack="True" Text="已关闭"></asp:CheckBox>
			<asp:CheckBox id="cbxPE" runat="server" AutoPostBack="True" Text="保留"></asp:CheckBox>
			<asp:Label id="Label2" runat="server">销售订单号：</asp:Label>
			<asp:TextBox id="txtBeginID" runat="server"></asp:TextBox>至
			<asp:TextBox id="txtEndID" runat="server"></asp:TextBox>
		</form>
	</body>
</HTML>
