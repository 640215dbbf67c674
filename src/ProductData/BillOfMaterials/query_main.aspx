<%@ Page language="c#" Codebehind="query_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.query_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>产品结构查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 这两个文本框没有选择对话框（没有页面给出 MaterielID），直接输入
		function dblClick1() { }
		function dblClick2() { }
		// 回车：提交本页，由 query_below 列出物料的结构
		function OnKeyDown()
		{
			if (window.event && window.event.keyCode == 13)
			{
				document.forms["query_main"].submit();
				return false;
			}
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="query_main" method="post" runat="server">
						<table cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 12px">
				<tr>
					<td><asp:Label id="Label1" runat="server">物料编号</asp:Label></td>
					<td><asp:TextBox id="TextBox1" runat="server" Width="140px" onkeydown="return OnKeyDown();"></asp:TextBox></td>
					<td><asp:Label id="Label2" runat="server">日期</asp:Label></td>
					<td><asp:TextBox id="TextBox2" runat="server" Width="100px" onkeydown="return OnKeyDown();"></asp:TextBox></td>
				</tr>
			</table>
		</form>
	</body>
</HTML>
