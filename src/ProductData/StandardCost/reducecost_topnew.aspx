<%@ Page language="c#" Codebehind="brametra.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardCost.reducecost_topnew" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<%@ Register TagPrefix="uc1" TagName="DialogDblMaxMin" Src="~/CustomControl/DialogDblMaxMin.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>成本分解/累计</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" scroll="no" MS_POSITIONING="FlowLayout">
		<form id="reducecost_topnew" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnFind" Text="分解" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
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
					<td><asp:Label id="Label1" runat="server">物料编号从</asp:Label></td>
					<td><asp:TextBox id="txtStart" runat="server" Width="120px"></asp:TextBox></td>
					<td><asp:Label id="Label2" runat="server">到</asp:Label></td>
					<td><asp:TextBox id="txtEnd" runat="server" Width="120px"></asp:TextBox></td>
					<td><asp:Label id="Label3" runat="server">级次：</asp:Label></td>
					<td><asp:CheckBox id="chkSign" runat="server" Text="单级"></asp:CheckBox>
						<asp:CheckBox id="chkMuilty" runat="server" Text="多级" Checked="True"></asp:CheckBox></td>
					<td>成本：</td>
					<td><asp:CheckBox id="chkNow" runat="server" Text="当前成本" Checked="True"></asp:CheckBox>
						<asp:CheckBox id="chkPlan" runat="server" Text="计划成本"></asp:CheckBox></td>
				</tr>
			</table>
			<asp:RadioButtonList id="RadioButtonList1" runat="server" Visible="False"></asp:RadioButtonList>
			<asp:RadioButtonList id="RadioButtonList2" runat="server" Visible="False"></asp:RadioButtonList>
			<asp:CheckBoxList id="CheckBoxList1" runat="server" Visible="False"></asp:CheckBoxList>
			<asp:CheckBoxList id="CheckBoxList2" runat="server" Visible="False"></asp:CheckBoxList>
			<uc1:DialogDblMaxMin id="DialogDblMaxMin1" runat="server"></uc1:DialogDblMaxMin>
		</form>
	</body>
</HTML>
