<%@ Page language="c#" Codebehind="lotproduct_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Statistics.lotproduct_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>产品销量统计</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="lotproduct_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="2" cellPadding="2" border="0">
				<tr>
					<td><asp:Label id="Label1" runat="server">起始 客户编号</asp:Label></td>
					<td><asp:TextBox id="txtCustom1" runat="server"></asp:TextBox></td>
					<td><asp:Label id="Label2" runat="server">结束 客户编号</asp:Label></td>
					<td><asp:TextBox id="txtCustom2" runat="server"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label3" runat="server">起始 年份</asp:Label></td>
					<td><asp:TextBox id="txtYear1" runat="server"></asp:TextBox></td>
					<td><asp:Label id="Label4" runat="server">结束 年份</asp:Label></td>
					<td><asp:TextBox id="txtYear2" runat="server"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label5" runat="server">币别</asp:Label></td>
					<td><asp:TextBox id="txtType" runat="server"></asp:TextBox></td>
					<td></td>
					<td></td>
				</tr>
			</table>
			<asp:Label id="Label6" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
