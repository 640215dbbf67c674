<%@ Page language="c#" Codebehind="personnelproduct_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Object.personnelproduct_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>personnelproduct_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击选择：选择窗口把所选放进会话后返回 "SubmitForm"，本页回传取回（JSU.dialog：IE 用模态对话框，其他浏览器用弹出窗口）
		function Choose(url)
		{
			JSU.dialog(url, 600, 450, function(r)
			{
				if (r == "SubmitForm")
					document.forms["personnelproduct_main"].submit();
			});
		}
		function dblClickProductID() { Choose("../Price/public_dialog.aspx"); }
		function dblClickSalesID() { Choose("personnel_choose.aspx"); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="personnelproduct_main" method="post" runat="server">
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Label id="Label4" runat="server">年度：</asp:Label>
			<asp:TextBox id="txtYear" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:TextBox id="txtProductName" runat="server"></asp:TextBox>
			<asp:TextBox id="txtProductID" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:TextBox id="txtSalesName" runat="server"></asp:TextBox>
			<asp:TextBox id="txtSalesID" runat="server" AutoPostBack="True"></asp:TextBox>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label5" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
