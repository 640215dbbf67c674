<%@ Page language="c#" Codebehind="queryold02.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsPrint.queryold02" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>逾期订单查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function txtclick() { document.all.Hidden1.value = "clicked"; document.forms[0].submit(); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="queryold02" method="post" runat="server">
			<table cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 8px">
				<tr>
					<td><asp:Label id="Label1" runat="server">物料编号:</asp:Label></td>
					<td><asp:TextBox id="txtPart" runat="server"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label2" runat="server">令单形态:</asp:Label></td>
					<td><asp:CheckBoxList id="CheckBoxList1" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="6" Selected="True">产销计划</asp:ListItem><asp:ListItem Value="7" Selected="True">销售订单</asp:ListItem><asp:ListItem Value="0" Selected="True">生产订单</asp:ListItem><asp:ListItem Value="2" Selected="True">委外令单</asp:ListItem><asp:ListItem Value="1" Selected="True">采购订单</asp:ListItem><asp:ListItem Value="3" Selected="True">锁定令单</asp:ListItem></asp:CheckBoxList></td>
				</tr>
			</table>
			<input type="hidden" id="Hidden1" name="Hidden1" value="" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
