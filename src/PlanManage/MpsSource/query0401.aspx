<%@ Page language="c#" Codebehind="query0401.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsSource.query0401" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>query0401</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="query0401" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:RadioButtonList id="rdlChoose" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
				<asp:ListItem Value="销售订单号码" Selected="True">销售订单号码</asp:ListItem>
				<asp:ListItem Value="物料编号">物料编号</asp:ListItem>
				<asp:ListItem Value="完工日期">完工日期</asp:ListItem>
			</asp:RadioButtonList>
			<asp:Label id="lblStart" runat="server"></asp:Label>
			<asp:Label id="lblEnd" runat="server"></asp:Label>
			<asp:TextBox id="txtStart" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEnd" runat="server"></asp:TextBox>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnConfirm" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<script language="javascript">
			function startclick()
			{
				document.forms[0].Hidden1.value = "startclicked";
				document.forms[0].submit();
			}
			function endclick()
			{
				document.forms[0].Hidden1.value = "endclicked";
				document.forms[0].submit();
			}
			</script>
		</form>
	</body>
</HTML>
