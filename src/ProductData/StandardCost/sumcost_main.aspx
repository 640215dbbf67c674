<%@ Page language="c#" Codebehind="brametra.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardCost.sumcost_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>成本累计</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<script language="javascript">
		// sumcost_main starts the roll-up in the browser: the page that builds the totals is sumcost_new.
		function init() {}
		function calculateSumCost(startID, endID) {
			window.location.href = "sumcost_new.aspx";
		}
	</script>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="sumcost_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSum" Text="累计" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table style="FONT-SIZE: 12px" cellSpacing="4" cellPadding="0" border="0">
				<tr><td><asp:Label id="lblID" runat="server">物料编号</asp:Label></td></tr>
				<tr><td><asp:Label id="Label1" runat="server">从</asp:Label></td><td><asp:TextBox id="txtStart" runat="server" Width="150px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">到</asp:Label></td><td><asp:TextBox id="txtEnd" runat="server" Width="150px"></asp:TextBox></td></tr>
				<tr><td colspan="2"><asp:Label id="Label3" runat="server"></asp:Label><asp:Label id="lblDisplay" runat="server" ForeColor="Red"></asp:Label></td></tr>
			</table>
		</form>
	</body>
</HTML>
