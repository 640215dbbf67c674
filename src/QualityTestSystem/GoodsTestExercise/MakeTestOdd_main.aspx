<%@ Page language="c#" Codebehind="MakeTestOdd_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.QualityTestSystem.GoodsTestExercise.MakeTestOdd_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>生成检验单号</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 隐藏栏位（服务器以 RegisterHiddenField 登记）赋值，返回本页表单
		function HiddenSet(name, value)
		{
			var f = document.forms[0];
			if (f.elements[name])
				f.elements[name].value = value;
			return f;
		}
		// 双击栏位：记下栏位名称，提交本页，由服务器打开选择对话框
		function DataGridPro_OnDblClick(name)
		{
			HiddenSet("HiddenCommon", name).submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="MakeTestOdd_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 10px">
				<tr><td><asp:Label id="Label7" runat="server">收料类别</asp:Label></td><td><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="0" Selected="True">采购收料</asp:ListItem><asp:ListItem Value="1">外协收料</asp:ListItem></asp:RadioButtonList></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">起始收料单号</asp:Label></td><td><asp:TextBox id="txtStartOddnumber" runat="server" Width="120px"></asp:TextBox></td><td><asp:Label id="Label3" runat="server">行号</asp:Label></td><td><asp:TextBox id="txtRownumber1" runat="server" Width="50px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label4" runat="server">结束收料单号</asp:Label></td><td><asp:TextBox id="txtEndOddnumber" runat="server" Width="120px"></asp:TextBox></td><td><asp:Label id="Label8" runat="server">行号</asp:Label></td><td><asp:TextBox id="txtRownumber2" runat="server" Width="50px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label5" runat="server">起始收料日期</asp:Label></td><td><asp:TextBox id="txtStartDate" runat="server" Width="120px"></asp:TextBox></td><td><asp:Label id="Label6" runat="server">结束收料日期</asp:Label></td><td><asp:TextBox id="txtEndDate" runat="server" Width="120px"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
