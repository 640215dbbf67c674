<%@ Page language="c#" Codebehind="lockorder_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Order.lockorder_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>生产订单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击：选择日期或生产订单；离开：检查输入
		function OnDbClick(id)
		{
			document.forms["lockorder_main"].action = "lockorder_main.aspx?db=true&txtdb=" + id;
			document.forms["lockorder_main"].submit();
		}
		function OnBlur(id)
		{
			document.forms["lockorder_main"].action = "lockorder_main.aspx?bl=true&txtbl=" + id;
			document.forms["lockorder_main"].submit();
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="lockorder_main" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR><TD colspan="4"><asp:Label id="Label5" runat="server" Font-Bold="True">封锁生产订单的范围</asp:Label></TD></TR>
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">起始生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtProduction1" runat="server" Width="110px" title="双击选择" ondblclick="OnDbClick('txtProduction1')" onchange="OnBlur('txtProduction1')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server" CssClass="MustFillItem">结束生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtProduction2" runat="server" Width="110px" title="双击选择" ondblclick="OnDbClick('txtProduction2')" onchange="OnBlur('txtProduction2')"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server">起始开工日期：</asp:Label></TD>
					<TD><asp:TextBox id="txtDate1" runat="server" Width="110px" title="双击选择" ondblclick="OnDbClick('txtDate1')" onchange="OnBlur('txtDate1')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server" CssClass="MustFillItem">结束开工日期：</asp:Label></TD>
					<TD><asp:TextBox id="txtDate2" runat="server" Width="110px" title="双击选择" ondblclick="OnDbClick('txtDate2')" onchange="OnBlur('txtDate2')"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
