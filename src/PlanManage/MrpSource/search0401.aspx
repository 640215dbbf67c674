<%@ Page language="c#" Codebehind="search0401.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpSource.search0401" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>search0401</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="search0401" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnOk" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:Label id="lblE" runat="server"></asp:Label>
			<asp:Label id="lblS" runat="server"></asp:Label>
			<asp:TextBox id="txtEnd" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStart" runat="server"></asp:TextBox>
			<asp:RadioButtonList id="RadioButtonList1" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
				<asp:ListItem Value="销售订单号" Selected="True">销售订单号</asp:ListItem>
				<asp:ListItem Value="物料编号">物料编号</asp:ListItem>
				<asp:ListItem Value="预完工日">预完工日</asp:ListItem>
			</asp:RadioButtonList>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
		</form>
	</body>
</HTML>
