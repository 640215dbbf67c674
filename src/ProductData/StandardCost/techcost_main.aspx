<%@ Page language="c#" Codebehind="techcost_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardCost.techcost_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>工艺成本计算</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="techcost_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnRepeat" Text="计算" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table style="FONT-SIZE: 12px" cellSpacing="4" cellPadding="0" border="0">
				<tr><td colspan="2"><asp:Label id="Label1" runat="server">按工艺路线和工作中心费率计算人工、制造增值</asp:Label></td></tr>
				<tr><td colspan="2"><asp:CheckBox id="chkID" runat="server" Text="自制件，按物料编号范围"></asp:CheckBox></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">物料编号从</asp:Label></td><td><asp:TextBox id="txtStartID" runat="server" Width="150px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">到</asp:Label></td><td><asp:TextBox id="txtEndID" runat="server" Width="150px"></asp:TextBox></td></tr>
				<tr><td><asp:CheckBox id="chkType" runat="server" Text="工序分类"></asp:CheckBox></td>
					<td><asp:DropDownList id="ddlType" runat="server">
						<asp:ListItem Value="M">M/S 工序</asp:ListItem>
						<asp:ListItem Value="P">P 工序</asp:ListItem>
					</asp:DropDownList></td></tr>
				<tr><td colspan="2"><asp:Label id="lblDisp" runat="server" ForeColor="Red"></asp:Label></td></tr>
			</table>
		</form>
	</body>
</HTML>
