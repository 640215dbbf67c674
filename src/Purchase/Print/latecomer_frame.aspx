<%@ Page language="c#" Codebehind="latecomer_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Print.latecomer_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印逾期未交</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		function src() { return window.event ? window.event.srcElement : document.activeElement; }
		// 日期框失去焦点：带上日期和框名回发，由服务器检查日期（dateonblur / dateonblurid）
		function HaveDate()
		{
			var o = src();
			if (!o || o.value == "") return;
			var f = document.forms[0];
			f.action = location.pathname + "?dateonblur=" + encodeURIComponent(o.value) + "&dateonblurid=" + o.id;
			f.submit();
		}
		// 双击选择：第一版没有把选中值放回 Session 的选择页，这里只选中框内文字，由用户输入
		function pick() { var o = src(); if (o && o.select) o.select(); }
		function SelectDate() { pick(); }
		// 双击供应商：采购管理的供应商选择对话框把所选编号和简称放进 Session，返回后回发本页
		function SelectProvider()
		{
			var o = src(); if (!o) return;
			JSU.dialog("../Petition/SelectProvider_dialog.aspx", 300, 450, "document.forms[0]", location.pathname + "?clickedid=" + o.id);
		}
		function SelectOrderNum() { pick(); }
		function SelectSalesOrderNum() { pick(); }
		function SelectMaterial() { pick(); }
		function txtCurrencyDblClick() { pick(); }
		// 离开币别：带上 haveMoney 回发，由服务器检查币别
		function txtCurrencyOnBlur()
		{
			var o = document.getElementById("txtCurrency");
			if (!o || o.disabled || o.value == "") return;
			var f = document.forms[0];
			f.action = location.pathname + "?haveMoney=true";
			f.submit();
		}
		function queryselct() { }
		function myfocus() { }
		function MyOnKeyDown() { }
		function MyOnKeyUp() { var o = src(); if (o && isNaN(o.value)) o.value = o.value.replace(/[^0-9]/g, ""); }
		function myMouse1() { }
		function myMouse2() { }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="latecomer_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 10px">
				<TR><TD noWrap><asp:Label id="Label3" runat="server">查询方式</asp:Label></TD><TD noWrap><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal" AutoPostBack="True"><asp:ListItem Value="1" Selected="True">按物料编号</asp:ListItem><asp:ListItem Value="2">按销售订单号</asp:ListItem><asp:ListItem Value="3">按采购订单号</asp:ListItem><asp:ListItem Value="4">按供应商</asp:ListItem></asp:RadioButtonList></TD><TD noWrap><asp:CheckBox id="CheckBox1" runat="server" Text="含已结案"></asp:CheckBox></TD></TR>
				<TR><TD noWrap><asp:Label id="lblMaterialNum1" runat="server">物料编号从</asp:Label></TD><TD noWrap><asp:TextBox id="txtMaterialNum1" runat="server" Width="110px"></asp:TextBox></TD><TD noWrap><asp:Label id="lblMaterialNum2" runat="server" CssClass="MustFillItem">至</asp:Label></TD><TD noWrap><asp:TextBox id="txtMaterialNum2" runat="server" Width="110px"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="lblSalesOrderNum1" runat="server" Visible="False">销售订单号从</asp:Label></TD><TD noWrap><asp:TextBox id="txtSalesOrderNum1" runat="server" Visible="False" Width="110px"></asp:TextBox></TD><TD noWrap><asp:Label id="lblSalesOrderNum2" runat="server" Visible="False" CssClass="MustFillItem">至</asp:Label></TD><TD noWrap><asp:TextBox id="txtSalesOrderNum2" runat="server" Visible="False" Width="110px"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="lblOrderNum1" runat="server" Visible="False">采购订单号从</asp:Label></TD><TD noWrap><asp:TextBox id="txtOrderNum1" runat="server" Visible="False" Width="110px"></asp:TextBox></TD><TD noWrap><asp:Label id="lblOrderNum2" runat="server" Visible="False" CssClass="MustFillItem">至</asp:Label></TD><TD noWrap><asp:TextBox id="txtOrderNum2" runat="server" Visible="False" Width="110px"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="lblProvider1" runat="server" Visible="False">供应商编号从</asp:Label></TD><TD noWrap><asp:TextBox id="txtProvider1" runat="server" Visible="False" Width="110px"></asp:TextBox></TD><TD noWrap><asp:Label id="lblProvider2" runat="server" Visible="False" CssClass="MustFillItem">至</asp:Label></TD><TD noWrap><asp:TextBox id="txtProvider2" runat="server" Visible="False" Width="110px"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label1" runat="server"></asp:Label></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
