<%@ Page language="c#" Codebehind="costlog_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardCost.costlog_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<%@ Register TagPrefix="uc1" TagName="DialogDblMaxMin" Src="~/CustomControl/DialogDblMaxMin.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>成本日志</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击起止日期：选择日期（页面登记的 DateTime 为 StartTime/EndTime 时打开 DateTime_dialog）
		function StartTime() { document.forms[0].DateTime.value = "StartTime"; document.forms[0].submit(); }
		function EndTime() { document.forms[0].DateTime.value = "EndTime"; document.forms[0].submit(); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" scroll="no" MS_POSITIONING="FlowLayout">
		<form id="costlog_top" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnFind" Text="查询" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnSearch" Text="搜索" ImageUrl="~/images/search.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnFilter" Text="筛选" ImageUrl="~/images/filter.png"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnSetup" Text="设置" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnOutput" Text="输出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table style="FONT-SIZE: 12px" cellSpacing="2" cellPadding="0" border="0">
				<tr>
					<td><asp:Label id="Label1" runat="server">日期从</asp:Label></td>
					<td><asp:TextBox id="txtStart" runat="server" Width="120px"></asp:TextBox></td>
					<td><asp:Label id="Label2" runat="server">到</asp:Label></td>
					<td><asp:TextBox id="txtEnd" runat="server" Width="120px"></asp:TextBox></td>
				</tr>
			</table>
			<uc1:DialogDblMaxMin id="DialogDblMaxMin1" runat="server"></uc1:DialogDblMaxMin>
		</form>
	</body>
</HTML>
