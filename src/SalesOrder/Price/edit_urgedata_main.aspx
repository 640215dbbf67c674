<%@ Page language="c#" Codebehind="edit_urgedata_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Price.edit_urgedata_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>edit_urgedata_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击选择日期：选择窗口把日期放进会话后返回 "SubmitForm"，本页回传取回
		function Choose(url)
		{
			JSU.dialog(url, 320, 225, function(r)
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
		// 回车当作 Tab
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
		function dblClick() { Choose("datetime_choose.aspx"); }
		function dblClick1() { Choose("datetime_choose1.aspx"); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="edit_urgedata_main" method="post" runat="server">
			<TABLE id="tblForm" cellSpacing="1" cellPadding="1" border="0" style="FONT-SIZE: 9pt">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">报价单号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtQuoteID" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">报价日期</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtQuoteDate" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label4" runat="server">客户编号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtClientID" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label5" runat="server">业务员</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtSaleMan" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label6" runat="server">本次跟催日期</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtCurrentUrgeDate" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label7" runat="server">下次跟催日期</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtNextUrgeDate" runat="server"></asp:TextBox><asp:CheckBox id="CheckBox1" runat="server" Text="继续跟催"></asp:CheckBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
