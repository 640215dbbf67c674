<%@ Page language="c#" Codebehind="parameter01.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsParameter.parameter01" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>parameter01</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="parameter01" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:Label id="Label9" runat="server"></asp:Label>
			<asp:Label id="Label10" runat="server"></asp:Label>
			<asp:Label id="Label11" runat="server"></asp:Label>
			<asp:TextBox id="txtSdate" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:TextBox id="txtLstsdate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEdate" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:TextBox id="txtLstedate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtHorizon" runat="server"></asp:TextBox>
			<asp:TextBox id="txtCutdays" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDescription" runat="server"></asp:TextBox>
			<asp:TextBox id="txtLead" runat="server"></asp:TextBox>
			<asp:TextBox id="txtPart" runat="server"></asp:TextBox>
			<asp:TextBox id="txtVersion" runat="server"></asp:TextBox>
			<asp:TextBox id="txtTfcode" runat="server"></asp:TextBox>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<script language="javascript">
			function txtDblclick1()
			{
				document.forms[0].Hidden1.value = "sdateclick";
				document.forms[0].submit();
			}
			function txtDblclick2()
			{
				document.forms[0].Hidden1.value = "edateclick";
				document.forms[0].submit();
			}
			function txtDblclick3()
			{
				document.forms[0].Hidden1.value = "tfcodeclick";
				document.forms[0].submit();
			}
			</script>
		</form>
	</body>
</HTML>
