<%@ Page language="c#" Codebehind="queryplan0401.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpManage.queryplan0401" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>queryplan0401</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function txtDblClick1() { document.all.Hidden1.value='startClick';document.forms[0].submit(); }
			function txtDblClick2() { document.all.Hidden1.value='endClick';document.forms[0].submit(); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="queryplan0401" method="post" runat="server">
			<asp:RadioButtonList id="RadioButtonList1" runat="server" AutoPostBack="True" RepeatDirection="Horizontal"><asp:ListItem Value="1" Selected="True">销售订单</asp:ListItem><asp:ListItem Value="2">物料编号</asp:ListItem></asp:RadioButtonList>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="lblStart" runat="server"></asp:Label>
			<asp:Label id="lblEnd" runat="server"></asp:Label>
			<asp:TextBox id="txtStart" runat="server"></asp:TextBox>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnConfirm" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:TextBox id="txtEnd" runat="server"></asp:TextBox>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:DropDownList id="DropDownList1" runat="server"><asp:ListItem Value="A" Selected="True">全部</asp:ListItem><asp:ListItem Value="M">自制件</asp:ListItem><asp:ListItem Value="P">采购件</asp:ListItem><asp:ListItem Value="W">委外件</asp:ListItem></asp:DropDownList>
			<input type="hidden" id="Hidden1" name="Hidden1" value="" runat="server">
		</form>
	</body>
</HTML>
