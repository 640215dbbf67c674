<%@ Page language="c#" Codebehind="printstalk01.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsPrint.printstalk01" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印供需追溯</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function txtStartPart_ondblclick() { document.all.Hidden1.value = "startclicked"; document.forms[0].submit(); }
			function txtEndPart_ondblclick() { document.all.Hidden1.value = "endclicked"; document.forms[0].submit(); }
			function rdlType_onchange() { document.all.Hidden1.value = ""; }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="printstalk01" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 12px">
				<tr>
					<td><asp:Label id="Label1" runat="server">令单类型:</asp:Label></td>
					<td colspan="3"><asp:RadioButtonList id="rdlType" runat="server" AutoPostBack="True" RepeatDirection="Horizontal"><asp:ListItem Value="9" Selected="True">未规划</asp:ListItem><asp:ListItem Value="1">采购</asp:ListItem><asp:ListItem Value="0">生产订单</asp:ListItem><asp:ListItem Value="2">委外</asp:ListItem></asp:RadioButtonList></td>
				</tr>
				<tr>
					<td><asp:Label id="Label2" runat="server">起始令单号码:</asp:Label></td>
					<td><asp:TextBox id="txtStartPart" runat="server"></asp:TextBox></td>
					<td><asp:Label id="Label3" runat="server">行号:</asp:Label></td>
					<td><asp:TextBox id="txtStartSeq" runat="server" Width="60px"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label4" runat="server">终止令单号码:</asp:Label></td>
					<td><asp:TextBox id="txtEndPart" runat="server"></asp:TextBox></td>
					<td><asp:Label id="Label5" runat="server">行号:</asp:Label></td>
					<td><asp:TextBox id="txtEndSeq" runat="server" Width="60px"></asp:TextBox></td>
				</tr>
			</table>
			<input type="hidden" id="Hidden1" name="Hidden1" value="" runat="server">
		</form>
	</body>
</HTML>
