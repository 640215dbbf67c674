<%@ Page language="c#" Codebehind="printold01.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsPrint.printold01" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印逾期订单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function txtStartPart_ondblclick() { document.all.Hidden1.value = "StartPartClicked"; document.forms[0].submit(); }
			function txtEndPart_ondblclick() { document.all.Hidden1.value = "EndPartClicked"; document.forms[0].submit(); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="printold01" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 12px">
				<tr>
					<td><asp:Label id="Label1" runat="server">起始物料编号:</asp:Label></td>
					<td><asp:TextBox id="txtStartPart" runat="server"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label2" runat="server">终止物料编号:</asp:Label></td>
					<td><asp:TextBox id="txtEndPart" runat="server"></asp:TextBox></td>
				</tr>
				<tr>
					<td>令单形态:</td>
					<td><asp:CheckBoxList id="chkType" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="6" Selected="True">产销计划</asp:ListItem><asp:ListItem Value="7" Selected="True">销售订单</asp:ListItem><asp:ListItem Value="0" Selected="True">生产订单</asp:ListItem><asp:ListItem Value="2" Selected="True">委外令单</asp:ListItem><asp:ListItem Value="1" Selected="True">采购订单</asp:ListItem><asp:ListItem Value="3" Selected="True">锁定令单</asp:ListItem></asp:CheckBoxList></td>
				</tr>
			</table>
			<input type="hidden" id="Hidden1" name="Hidden1" value="" runat="server">
		</form>
	</body>
</HTML>
