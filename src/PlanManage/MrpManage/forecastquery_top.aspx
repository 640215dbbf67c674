<%@ Page language="c#" Codebehind="forecastquery_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpManage.forecastquery_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>forecastquery_top</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function txtdblclick() { document.all.doubeclick.value='true';document.forms[0].submit(); }
			function txtdblclick1() { document.all.datevalue.value='true';document.forms[0].submit(); }
			function txtdblclick2() { document.all.datevalue.value='false';document.forms[0].submit(); }
			function txtdblclick3() { document.all.datevalue.value='true';document.forms[0].submit(); }
			function txtdblclick4() { document.all.datevalue.value='false';document.forms[0].submit(); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="forecastquery_top" method="post" runat="server">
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
			<asp:Label id="Label12" runat="server"></asp:Label>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnDisp" Text="显示" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:Label id="Label13" runat="server"></asp:Label>
			<asp:Label id="Label14" runat="server"></asp:Label>
			<asp:Label id="Label15" runat="server"></asp:Label>
			<asp:RadioButtonList id="rdlState" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="1">未审核</asp:ListItem><asp:ListItem Value="2">已审核</asp:ListItem><asp:ListItem Value="3">已下达</asp:ListItem></asp:RadioButtonList>
			<asp:TextBox id="txtEndDate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartDate" runat="server"></asp:TextBox>
			<asp:TextBox id="txtMaker" runat="server"></asp:TextBox>
			<asp:TextBox id="txtConfect" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndPrice" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndForecast" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEndID" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartPrice" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartForecast" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStartID" runat="server"></asp:TextBox>
			<input type="hidden" id="HiddenDate" name="HiddenDate" value="" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<input type="hidden" id="doubeclick" name="doubeclick"> <input type="hidden" id="datevalue" name="datevalue">
		</form>
	</body>
</HTML>
