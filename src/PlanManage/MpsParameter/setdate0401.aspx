<%@ Page language="c#" Codebehind="setdate0401.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsParameter.setdate0401" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>setdate0401</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="setdate0401" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:TextBox id="txtStart" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEnd" runat="server"></asp:TextBox>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnConfirm" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
			<script language="javascript">
			function txtDblClick1()
			{
				document.forms[0].Hidden1.value = "startClick";
				document.forms[0].submit();
			}
			function txtDblClick2()
			{
				document.forms[0].Hidden1.value = "endClick";
				document.forms[0].submit();
			}
			</script>
		</form>
	</body>
</HTML>
