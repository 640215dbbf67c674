<%@ Page language="c#" Codebehind="clientgrade_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Result.clientgrade_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>clientgrade_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击选择：选择窗口（SalesOrder/Object 的选择页面，产品用物料公共选择）把所选放进会话后返回 "SubmitForm"，本页回传取回（JSU.dialog：IE 用模态对话框，其他浏览器用弹出窗口）
		function Choose(url)
		{
			JSU.dialog(url, 600, 450, function(r)
			{
				if (r == "SubmitForm")
					document.forms["clientgrade_main"].submit();
			});
		}
		function dblClickClientID() { Choose("../Object/client_choose.aspx"); }
		function dblClickCurrency() { Choose("../Object/Currency_choose.aspx"); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="clientgrade_main" method="post" runat="server">
			<TABLE cellSpacing="1" cellPadding="1" border="0" style="FONT-SIZE: 9pt">
				<TR><TD noWrap align="right"><asp:Label id="Label1" runat="server">年度：</asp:Label></TD><TD><asp:TextBox id="txtYear" runat="server"></asp:TextBox></TD><TD noWrap align="right"><asp:Label id="Label3" runat="server">货币：</asp:Label></TD><TD><asp:TextBox id="txtCurrency" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="Label2" runat="server">客户编号：</asp:Label></TD><TD><asp:TextBox id="txtClientID" runat="server"></asp:TextBox></TD><TD noWrap align="right"><asp:Label id="Label4" runat="server">客户名称：</asp:Label></TD><TD><asp:TextBox id="txtClientName" runat="server"></asp:TextBox></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
