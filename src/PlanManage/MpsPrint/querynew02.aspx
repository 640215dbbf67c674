<%@ Page language="c#" Codebehind="querynew02.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsPrint.querynew02" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>新计划查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function txtRelDate_dblclick() { document.all.Hidden1.value = "RelDateClicked"; document.forms[0].submit(); }
			function txtStartPart_dblclick() { document.all.Hidden1.value = "StartPartClicked"; document.forms[0].submit(); }
			function txtEndPart_dblclick() { document.all.Hidden1.value = "EndPartClicked"; document.forms[0].submit(); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="querynew02" method="post" runat="server">
			<table cellSpacing="2" cellPadding="0" border="0" style="MARGIN: 6px">
				<tr>
					<td><asp:Label id="Label1" runat="server">起始物料编号:</asp:Label></td>
					<td><asp:TextBox id="txtStartPart" runat="server"></asp:TextBox></td>
					<td><asp:Label id="Label2" runat="server">终止物料编号:</asp:Label></td>
					<td><asp:TextBox id="txtEndPart" runat="server"></asp:TextBox></td>
				</tr>
				<tr>
					<td>供应形态:</td>
					<td colspan="3"><asp:CheckBoxList id="CheckBoxList1" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="成品" Selected="True">成品</asp:ListItem><asp:ListItem Value="自制" Selected="True">自制</asp:ListItem><asp:ListItem Value="采购" Selected="True">采购</asp:ListItem><asp:ListItem Value="委外" Selected="True">委外</asp:ListItem></asp:CheckBoxList></td>
				</tr>
				<tr>
					<td>时界状态:</td>
					<td colspan="3"><asp:CheckBoxList id="CheckBoxList2" runat="server" AutoPostBack="True" RepeatDirection="Horizontal"><asp:ListItem Value="逾期">逾期</asp:ListItem><asp:ListItem Value="提前">提前</asp:ListItem><asp:ListItem Value="延后">延后</asp:ListItem><asp:ListItem Value="取消">取消</asp:ListItem><asp:ListItem Value="冲突">冲突</asp:ListItem><asp:ListItem Value="审核">审核</asp:ListItem></asp:CheckBoxList></td>
				</tr>
				<tr>
					<td>日期:</td>
					<td colspan="3"><asp:TextBox id="txtRelDate" runat="server" AutoPostBack="True" ReadOnly="True" BackColor="Silver"></asp:TextBox></td>
				</tr>
			</table>
			<input type="hidden" id="Hidden1" name="Hidden1" value="" runat="server">
		</form>
	</body>
</HTML>
