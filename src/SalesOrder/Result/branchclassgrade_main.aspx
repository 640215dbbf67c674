<%@ Page language="c#" Codebehind="branchclassgrade_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Result.branchclassgrade_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>branchclassgrade_main</title>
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
					document.forms["branchclassgrade_main"].submit();
			});
		}
		function dblClickdepartmentID() { Choose("../Object/branch_choose.aspx"); }
		function dblClickproductID() { Choose("../Object/class_choose.aspx"); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="branchclassgrade_main" method="post" runat="server">
			<TABLE cellSpacing="1" cellPadding="1" border="0" style="FONT-SIZE: 9pt">
				<TR><TD noWrap align="right"><asp:Label id="txtYearName" runat="server">年度：</asp:Label></TD><TD><asp:TextBox id="txtYearID" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="txtDepartmentName" runat="server">部门编号：</asp:Label></TD><TD><asp:TextBox id="txtdepartmentID" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right"><asp:Label id="txtproductName" runat="server">商品代码：</asp:Label></TD><TD><asp:TextBox id="txtproductID" runat="server"></asp:TextBox></TD><TD noWrap align="right"><asp:Label id="txtclassName" runat="server">商品名称：</asp:Label></TD><TD><asp:TextBox id="txtclassID" runat="server"></asp:TextBox></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
