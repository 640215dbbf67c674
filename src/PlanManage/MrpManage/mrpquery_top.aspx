<%@ Page language="c#" Codebehind="mrpquery_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpManage.mrpquery_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>mrpquery_top</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function txtdblclick() { document.all.doubeclick.value='true';document.forms[0].submit(); }
			function txtdblclick1() { document.all.datevalue.value='true';document.forms[0].submit(); }
			function txtdblclick2() { document.all.datevalue.value='false';document.forms[0].submit(); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mrpquery_top" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:TextBox id="txtStartID" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartAmount" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartDate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndID" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndAmount" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndDate" runat="server"></asp:TextBox>
			<input type="hidden" id="txtHidden" name="txtHidden" value="" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnDisp" Text="显示" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<input type="hidden" id="doubeclick" name="doubeclick"> <input type="hidden" id="datevalue" name="datevalue">
		</form>
	</body>
</HTML>
