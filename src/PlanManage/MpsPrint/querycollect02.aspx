<%@ Page language="c#" Codebehind="querycollect02.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsPrint.querycollect02" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>汇总查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function txtPart_dblclick() { document.all.Hidden1.value = "PartClicked"; document.forms[0].submit(); }
			function txtTimebucket_dblclick() { document.all.Hidden1.value = "TimebucketClicked"; document.forms[0].submit(); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="querycollect02" method="post" runat="server">
			<table cellSpacing="2" cellPadding="0" border="0" style="MARGIN: 6px">
				<tr>
					<td><asp:Label id="Label1" runat="server">物料编号:</asp:Label></td>
					<td><asp:TextBox id="txtPart" runat="server" AutoPostBack="True"></asp:TextBox></td>
					<td><asp:Label id="Label2" runat="server">物料名称:</asp:Label></td>
					<td><asp:TextBox id="txtDescription" runat="server"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label3" runat="server">时格编号:</asp:Label></td>
					<td><asp:TextBox id="txtTimebucket" runat="server"></asp:TextBox></td>
					<td><asp:Label id="Label4" runat="server">供应形态:</asp:Label></td>
					<td><asp:TextBox id="txtType" runat="server"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label5" runat="server">现有数量:</asp:Label></td>
					<td><asp:TextBox id="txtOnhand" runat="server"></asp:TextBox></td>
					<td><asp:Label id="Label6" runat="server">单位:</asp:Label></td>
					<td><asp:TextBox id="txtUnit" runat="server"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label7" runat="server">提前期:</asp:Label></td>
					<td><asp:TextBox id="txtLead" runat="server"></asp:TextBox></td>
					<td><asp:Label id="Label8" runat="server">供需政策:</asp:Label></td>
					<td><asp:TextBox id="txtPolice" runat="server"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label9" runat="server">MPS件:</asp:Label></td>
					<td><asp:TextBox id="txtMpsok" runat="server"></asp:TextBox></td>
				</tr>
			</table>
			<input type="hidden" id="Hidden1" name="Hidden1" value="" runat="server">
		</form>
	</body>
</HTML>
