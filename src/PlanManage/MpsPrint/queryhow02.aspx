<%@ Page language="c#" Codebehind="queryhow02.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsPrint.queryhow02" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>可承诺量查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function txtPart_ondblclick() { document.all.Hidden1.value = "txtPartClicked"; document.forms[0].submit(); }
			function txtTbcode_ondblclick() { document.all.Hidden1.value = "txtTbcodeClicked"; document.forms[0].submit(); }
			function txtDate_ondblclick() { document.all.Hidden1.value = "txtDateClicked"; document.forms[0].submit(); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="queryhow02" method="post" runat="server">
			<table cellSpacing="2" cellPadding="0" border="0" style="MARGIN: 6px">
				<tr>
					<td><asp:Label id="Label1" runat="server">物料编号:</asp:Label></td>
					<td><asp:TextBox id="txtPart" runat="server" AutoPostBack="True"></asp:TextBox></td>
					<td><asp:Label id="Label2" runat="server">物料名称:</asp:Label></td>
					<td><asp:TextBox id="txtDescription" runat="server" ReadOnly="True"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label3" runat="server">时格编号:</asp:Label></td>
					<td><asp:TextBox id="txtTbcode" runat="server" AutoPostBack="True"></asp:TextBox></td>
					<td><asp:Label id="Label4" runat="server">起始时间:</asp:Label></td>
					<td><asp:TextBox id="txtStartdate" runat="server"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label5" runat="server">单位:</asp:Label></td>
					<td><asp:TextBox id="txtUnit" runat="server" ReadOnly="True"></asp:TextBox></td>
					<td><asp:Label id="Label6" runat="server">现有数量:</asp:Label></td>
					<td><asp:TextBox id="txtOnhand" runat="server" ReadOnly="True"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label7" runat="server">供应形态:</asp:Label></td>
					<td><asp:TextBox id="txtType" runat="server" ReadOnly="True"></asp:TextBox></td>
					<td><asp:Label id="Label8" runat="server">MPS件:</asp:Label></td>
					<td><asp:TextBox id="txtMpsok" runat="server" ReadOnly="True"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label9" runat="server">提前期:</asp:Label></td>
					<td><asp:TextBox id="txtLead" runat="server" ReadOnly="True"></asp:TextBox></td>
					<td><asp:Label id="Label11" runat="server">供需政策:</asp:Label></td>
					<td><asp:TextBox id="txtPolice" runat="server" ReadOnly="True"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label12" runat="server">承诺日期:</asp:Label></td>
					<td><asp:TextBox id="txtDate" runat="server" AutoPostBack="True"></asp:TextBox></td>
					<td><asp:Label id="Label13" runat="server">承诺数量:</asp:Label></td>
					<td><asp:TextBox id="txtQtyUc" runat="server">0.00</asp:TextBox></td>
				</tr>
				<tr>
					<td></td>
					<td colspan="3"><asp:CheckBox id="chkPlanyn" runat="server" Text="含MPS计划量"></asp:CheckBox></td>
				</tr>
			</table>
			<input type="hidden" id="Hidden1" name="Hidden1" value="" runat="server">
		</form>
	</body>
</HTML>
