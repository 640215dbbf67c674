<%@ Page language="c#" Codebehind="test_middle.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Query.test_middle" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>采购计划执行情况(明细)</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击选择：第一版没有把选中值放回 Session 的选择页，这里只选中框内文字，由用户输入
		function SelectMaterial() { var o = window.event ? window.event.srcElement : null; if (o && o.select) o.select(); }
		// 物料范围改了：带上 myonchange 回发，由服务器按新范围查询
		function myonchange()
		{
			var f = document.forms[0];
			f.action = location.pathname + "?myonchange=1";
			f.submit();
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="test_middle" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 4px">
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server">物料编号从</asp:Label></TD>
					<TD><asp:TextBox id="txtMaterialNum1" runat="server" Width="110px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label3" runat="server">至</asp:Label></TD>
					<TD><asp:TextBox id="txtMaterialNum2" runat="server" Width="110px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label1" runat="server">交货状况</asp:Label></TD>
					<TD>
						<asp:RadioButtonList id="RadioButtonList1" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
							<asp:ListItem Value="1">未交完</asp:ListItem>
							<asp:ListItem Value="2">已交完</asp:ListItem>
							<asp:ListItem Value="3">全部</asp:ListItem>
						</asp:RadioButtonList></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
