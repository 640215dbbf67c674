<%@ Page language="c#" Codebehind="querynew02.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpManage.querynew02" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>querynew02</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function dblclick1() { document.all.Hidden1.value='startclicked';document.forms[0].submit(); }
			function dblclick2() { document.all.Hidden1.value='endclicked';document.forms[0].submit(); }
			function dblclick3() { document.all.Hidden1.value='dateclicked';document.forms[0].submit(); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="querynew02" method="post" runat="server">
			<asp:CheckBox id="CheckBox1" runat="server" AutoPostBack="True"></asp:CheckBox>
			<asp:TextBox id="txtDate" runat="server"></asp:TextBox>
			<asp:CheckBoxList id="CheckBoxList1" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="M" Selected="True">自制件</asp:ListItem><asp:ListItem Value="P" Selected="True">采购件</asp:ListItem><asp:ListItem Value="W" Selected="True">委外件</asp:ListItem></asp:CheckBoxList>
			<input type="hidden" id="Hidden1" name="Hidden1" value="" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:TextBox id="txtStart" runat="server"></asp:TextBox>
			<asp:TextBox id="txtEnd" runat="server"></asp:TextBox>
			<asp:CheckBoxList id="CheckBoxList2" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="1" Selected="True">逾期计划</asp:ListItem><asp:ListItem Value="2" Selected="True">冻结期内计划</asp:ListItem><asp:ListItem Value="3" Selected="True">需提前</asp:ListItem><asp:ListItem Value="4" Selected="True">需取消</asp:ListItem><asp:ListItem Value="5" Selected="True">需推后</asp:ListItem></asp:CheckBoxList>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
