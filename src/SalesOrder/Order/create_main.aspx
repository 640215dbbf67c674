<%@ Page language="c#" Codebehind="create_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Order.create_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>销售订单表头</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 改过的字段离开时提交，由服务器检查并带出客户的缺省值
		function Blur()
		{
			var t = window.event ? window.event.srcElement : null;
			if (t && t.value != t.defaultValue)
				document.forms["create_main"].submit();
		}
		// 双击选择：选择窗口把所选放进会话后返回 "SubmitForm"，本页回传取回（JSU.dialog：IE 用模态对话框，其他浏览器用弹出窗口）
		function Choose(url)
		{
			var t = window.event ? window.event.srcElement : null;
			if (t && t.readOnly)
				return;
			JSU.dialog(url, 480, 350, function(r)
			{
				if (r == "SubmitForm")
					document.forms["create_main"].submit();
			});
		}
		function dblPrefix() { Choose("prefix1_choose.aspx"); }
		function dblClick() { Choose("../Price/clientid_choose.aspx"); }
		function dblClkAreaID() { Choose("areaid_choose.aspx"); }
		function dblClkDepot() { Choose("stockid_choose.aspx"); }
		function dblClkDeptID() { Choose("../Price/deptid_choose.aspx"); }
		function dblClkFreightMode() { Choose("freightmode_choose.aspx"); }
		function dblClkLucreName() { Choose("../Price/lucrename_choose.aspx"); }
		function dblClkGetheringTerm() { Choose("getheringterm_choose.aspx"); }
		function dblClkDealTerm() { Choose("dealterm_choose.aspx"); }
		function dblClkCess() { Choose("../Price/cess_choose.aspx"); }
		function dblClkSaleMan() { Choose("../Price/saleman_choose.aspx"); }
		// 发票地址、到货地址：服务器打开客户地址选择
		function dblClkInvoiceAddress() { document.all.Dbl_InvoiceAddress.value = "true"; document.forms["create_main"].submit(); }
		function dblClkGoodsAddress() { document.all.Dbl_GoodsAddress.value = "true"; document.forms["create_main"].submit(); }
		// 日期：直接输入
		function dblClickDate() { }
		function dblClickDate1() { }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="create_main" method="post" runat="server">
			<TABLE id="tblMain" cellSpacing="1" cellPadding="1" border="0" style="FONT-SIZE: 9pt">
				<TR><TD noWrap align="right">预设前缀</TD><TD><asp:TextBox id="txtPrefix" runat="server"></asp:TextBox></TD><TD noWrap align="right">销售订单号</TD><TD><asp:TextBox id="txtSaleOrderID" runat="server"></asp:TextBox></TD><TD noWrap align="right">输入日期</TD><TD><asp:TextBox id="txtInputDate" runat="server"></asp:TextBox></TD><TD noWrap align="right">状态</TD><TD><asp:TextBox id="txtState" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right">客户编号</TD><TD><asp:TextBox id="txtClientID" runat="server"></asp:TextBox></TD><TD noWrap align="right">客户单号</TD><TD><asp:TextBox id="txtClientDocNum" runat="server"></asp:TextBox></TD><TD noWrap align="right">预出日期</TD><TD><asp:TextBox id="txtPrepDate" runat="server"></asp:TextBox></TD><TD noWrap align="right">预出仓库</TD><TD><asp:TextBox id="txtDepot" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right">部门编号</TD><TD><asp:TextBox id="txtDeptID" runat="server"></asp:TextBox></TD><TD noWrap align="right">地区编号</TD><TD><asp:TextBox id="txtAreaID" runat="server"></asp:TextBox></TD><TD noWrap align="right">销售员</TD><TD><asp:TextBox id="txtSaleMan" runat="server"></asp:TextBox></TD><TD noWrap align="right">货币名称</TD><TD><asp:TextBox id="txtLucreName" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right">汇率</TD><TD><asp:TextBox id="txtExchange_rate" runat="server"></asp:TextBox></TD><TD noWrap align="right">税率</TD><TD><asp:TextBox id="txtCess" runat="server"></asp:TextBox></TD><TD noWrap align="right">折扣率</TD><TD><asp:TextBox id="txtAgio" runat="server"></asp:TextBox></TD><TD noWrap align="right">货运方式</TD><TD><asp:TextBox id="txtFreightMode" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right">收款条件</TD><TD><asp:TextBox id="txtGetheringTerm" runat="server"></asp:TextBox></TD><TD noWrap align="right">交易条件</TD><TD><asp:TextBox id="txtDealTerm" runat="server"></asp:TextBox></TD><TD noWrap align="right">允出上限</TD><TD><asp:TextBox id="txtUpperLimit" runat="server"></asp:TextBox></TD><TD noWrap align="right">允出下限</TD><TD><asp:TextBox id="txtLowerLimit" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right">发票联式</TD><TD><asp:DropDownList id="ddlInvoiceType" runat="server"><asp:ListItem Value="2">二联</asp:ListItem><asp:ListItem Value="3">三联</asp:ListItem><asp:ListItem Value="4">三联式收银机</asp:ListItem><asp:ListItem Value="5">收据</asp:ListItem></asp:DropDownList></TD><TD noWrap align="right">发票地址</TD><TD><asp:TextBox id="txtInvoiceAddress" runat="server"></asp:TextBox></TD><TD noWrap align="right">到货地址</TD><TD><asp:TextBox id="txtGoodsAddress" runat="server"></asp:TextBox></TD><TD noWrap align="right">信用额度</TD><TD><asp:TextBox id="txtCreditLimit" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right">信用余额</TD><TD><asp:TextBox id="txtCreditBalance" runat="server"></asp:TextBox></TD><TD noWrap align="right">制单人</TD><TD><asp:TextBox id="txtMakeList" runat="server"></asp:TextBox></TD><TD noWrap align="right">备注</TD><TD><asp:TextBox id="txtRemark" runat="server"></asp:TextBox></TD></TR>
			</TABLE>
			<div style="DISPLAY: none"><asp:Label id="Label1" runat="server"></asp:Label><asp:Label id="Label2" runat="server"></asp:Label><asp:Label id="Label3" runat="server"></asp:Label><asp:Label id="Label4" runat="server"></asp:Label><asp:Label id="Label5" runat="server"></asp:Label><asp:Label id="Label6" runat="server"></asp:Label><asp:Label id="Label7" runat="server"></asp:Label><asp:Label id="Label8" runat="server"></asp:Label><asp:Label id="Label9" runat="server"></asp:Label><asp:Label id="Label10" runat="server"></asp:Label><asp:Label id="Label11" runat="server"></asp:Label><asp:TextBox id="TextBox9" runat="server"></asp:TextBox><asp:TextBox id="TextBox11" runat="server"></asp:TextBox><asp:Label id="Label13" runat="server"></asp:Label><asp:Label id="Label14" runat="server"></asp:Label><asp:Label id="Label15" runat="server"></asp:Label><asp:Label id="Label16" runat="server"></asp:Label><asp:Label id="Label17" runat="server"></asp:Label><asp:Label id="Label18" runat="server"></asp:Label><asp:Label id="Label19" runat="server"></asp:Label><asp:Label id="Label20" runat="server"></asp:Label><asp:Label id="Label21" runat="server"></asp:Label><asp:Label id="Label22" runat="server"></asp:Label><asp:Label id="Label23" runat="server"></asp:Label><asp:Label id="Label24" runat="server"></asp:Label><asp:TextBox id="TextBox16" runat="server"></asp:TextBox><asp:DropDownList id="aDropDownList1" runat="server"></asp:DropDownList><asp:TextBox id="TextBox20" runat="server"></asp:TextBox><asp:TextBox id="TextBox21" runat="server"></asp:TextBox><asp:TextBox id="TextBox22" runat="server"></asp:TextBox><asp:TextBox id="TextBox23" runat="server"></asp:TextBox><asp:Label id="Label25" runat="server"></asp:Label><asp:Label id="Label26" runat="server"></asp:Label><asp:Label id="Label27" runat="server"></asp:Label><asp:Label id="Label12" runat="server"></asp:Label></div>
		</form>
	</body>
</HTML>
