<%@ Page language="c#" Codebehind="comeinconfirm_main1.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Money.comeinconfirm_main1" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>comeinconfirm_main1</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 离开币别、付款条件：带上 haveCurrency / havePayment 回发，由服务器检查并带出汇率
		function post(q)
		{
			var f = document.forms["comeinconfirm_main1"];
			f.action = "comeinconfirm_main1.aspx?" + q;
			f.submit();
		}
		function txtCurrencyOnBlur() { if (!document.getElementById("txtCurrency").disabled) post("haveCurrency=true"); }
		function txtPaymentOnBlur() { if (!document.getElementById("txtPayment").disabled) post("havePayment=true"); }
		// 双击选择：没有把币别、付款条件放回 Session 的选择页，只选中框内文字，由用户输入
		function txtCurrencyDblClick() { document.getElementById("txtCurrency").select(); }
		function txtPaymentDblClick() { document.getElementById("txtPayment").select(); }
		function txtRateOnFocus() { document.getElementById("txtRate").select(); }
		function txtRateOnBlur()
		{
			var o = document.getElementById("txtRate");
			if (o.value != "" && isNaN(o.value)) { alert("汇率必须是数字！"); o.focus(); }
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="comeinconfirm_main1" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="2" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 6px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">验收单号</asp:Label></TD>
					<TD><asp:TextBox id="txtCheck_AcceptNum" runat="server" Width="110px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server">单据日期</asp:Label></TD>
					<TD><asp:TextBox id="txtCheck_AcceptDate" runat="server" Width="110px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label9" runat="server">已转应付</asp:Label></TD>
					<TD><asp:CheckBox id="CheckBox1" runat="server"></asp:CheckBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server">付款条件</asp:Label></TD>
					<TD><asp:TextBox id="txtPayment" runat="server" Width="110px" ToolTip="双击选择"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server">币别</asp:Label></TD>
					<TD><asp:TextBox id="txtCurrency" runat="server" Width="110px" ToolTip="双击选择"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label5" runat="server">汇率</asp:Label></TD>
					<TD><asp:TextBox id="txtRate" runat="server" Width="80px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label6" runat="server">发票联式</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtInvoice" runat="server" Width="110px"></asp:TextBox>
						<asp:DropDownList id="DropDownList1" runat="server">
							<asp:ListItem Value="2">二联式</asp:ListItem>
							<asp:ListItem Value="3">三联式</asp:ListItem>
							<asp:ListItem Value="4">收银机</asp:ListItem>
						</asp:DropDownList></TD>
					<TD noWrap><asp:Label id="Label7" runat="server">供应商编号</asp:Label></TD>
					<TD><asp:TextBox id="txtProvider" runat="server" Width="110px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label8" runat="server">供应商简称</asp:Label></TD>
					<TD><asp:TextBox id="txtProviderShort" runat="server" Width="110px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
