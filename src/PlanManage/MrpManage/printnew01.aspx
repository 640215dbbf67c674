<%@ Page language="c#" Codebehind="printnew01.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpManage.printnew01" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>printnew01</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function DblClick() { document.all.Hidden1.value='DblClicked';document.forms[0].submit(); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="printnew01" method="post" runat="server">
			<asp:CheckBox id="CheckBox1" runat="server" AutoPostBack="True"></asp:CheckBox>
			<asp:TextBox id="txtDate" runat="server"></asp:TextBox>
			<input type="hidden" id="Hidden1" name="Hidden1" value="" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:CheckBoxList id="CheckBoxList1" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="M" Selected="True">自制件</asp:ListItem><asp:ListItem Value="P" Selected="True">采购件</asp:ListItem><asp:ListItem Value="W" Selected="True">委外件</asp:ListItem></asp:CheckBoxList>
		</form>
	</body>
</HTML>
