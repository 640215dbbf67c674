<%@ Page language="c#" Codebehind="item0401.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsParameter.item0401" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>item0401</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="item0401" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:TextBox id="TextBox1" runat="server"></asp:TextBox>
			<asp:TextBox id="TextBox2" runat="server"></asp:TextBox>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnConfirm" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<script language="javascript">
			function txtdblclickstart()
			{
				document.forms[0].Hidden1.value = "startclick";
				document.forms[0].submit();
			}
			function txtdblclickend()
			{
				document.forms[0].Hidden1.value = "endclick";
				document.forms[0].submit();
			}
			</script>
		</form>
	</body>
</HTML>
