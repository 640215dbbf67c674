<%@ Page language="c#" Codebehind="inventory.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Carry.inventory" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>出货/退货结转库存</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击输入框：把框名放进 HiddenCommon 后提交，由服务器打开日期或单据选择窗口
		function DataGridPro_OnDblClick(kind)
		{
			document.forms["inventory"].HiddenCommon.value = kind;
			document.forms["inventory"].submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="inventory" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOk" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:Label id="Label5" runat="server" Font-Bold="True">出货/退货结转库存</asp:Label>
			<table>
				<tr><td><asp:Label id="Label1" runat="server">单据种类：</asp:Label></td>
					<td><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="1" Selected="True">出货</asp:ListItem><asp:ListItem Value="2">退货</asp:ListItem></asp:RadioButtonList></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">起始单号：</asp:Label></td><td><asp:TextBox id="txtStartNumber" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">结束单号：</asp:Label></td><td><asp:TextBox id="txtEndNumber" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label4" runat="server">单据日期：</asp:Label></td><td><asp:TextBox id="txtStartDate" runat="server"></asp:TextBox> 至 <asp:TextBox id="txtEndDate" runat="server"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
