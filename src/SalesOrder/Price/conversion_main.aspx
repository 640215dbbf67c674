<%@ Page language="c#" Codebehind="conversion_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Price.conversion_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>conversion_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击选择：选择窗口把所选放进会话后返回 "SubmitForm"，本页回传取回
		function Choose(url)
		{
			JSU.dialog(url, 480, 350, function(r)
			{
				if (r == "SubmitForm")
					document.forms[0].submit();
			});
		}
		// 离开输入框时回传：服务器检查所填内容并带出相关数据（双击打开的选择窗口还开着时不回传，由它交回时回传）
		function Blur()
		{
			window.setTimeout(function()
			{
				if (!(window.JSU && JSU.pending.length))
					document.forms[0].submit();
			}, 0);
		}
		// 回车当作 Tab：移到下一个输入框
		function txt_Onclick(t)
		{
			var e = window.event;
			if (e != null && e.keyCode == 13)
			{
				e.keyCode = 9;
				return false;
			}
			return true;
		}
		function dblClick() { Choose("conversion_quoteid_choose.aspx"); }
		function dblClick1() { Choose("prefix1_choose.aspx"); }
		function dblClick2() { Choose("stockid_choose.aspx"); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="conversion_main" method="post" runat="server">
			<TABLE id="tblForm" cellSpacing="1" cellPadding="1" border="0" style="FONT-SIZE: 9pt">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">报价单号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtQuoteID" runat="server"></asp:TextBox><asp:CheckBox id="CheckBox1" runat="server" Text="保留报价单号"></asp:CheckBox></TD>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">订单前缀</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtPrefix" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">销售订单号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtSaleOrderID" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label4" runat="server">预出仓库</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtDepot" runat="server"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
