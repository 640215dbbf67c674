<%@ Page language="c#" Codebehind="editorder_main.cs" AutoEventWireup="false" Inherits="brametra.Production.Order.editorder_main" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>生产订单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 表头：双击选择前缀、日期、销售订单；离开时检查
		function Go(q)
		{
			document.forms["editorder_main"].action = "editorder_main.aspx?" + q;
			document.forms["editorder_main"].submit();
		}
		function OnDbClick(id) { Go("db=true&txtdb=" + id); }
		function OnBlur(id) { Go("bl=true&txtbl=" + id); }
		// 表格：开工、完工日期、部门、领料仓库双击选择，离开时检查；数量只能输入数字
		function startdbClick(i) { Go("startdb=true&RW=" + i); }
		function startblur(i) { Go("startbl=true&RW=" + i); }
		function enddbClick(i) { Go("enddb=true&RW=" + i); }
		function endblur(i) { Go("endbl=true&RW=" + i); }
		function deptdbClick(i) { Go("deptdb=true&RW=" + i); }
		function deptblur(i) { Go("deptbl=true&RW=" + i); }
		function alclocdbClick(i) { Go("alclocdb=true&RW=" + i); }
		function alclocblur(i) { Go("alclocbl=true&RW=" + i); }
		function endDatedbClick(i) { enddbClick(i); }
		function countblur(i) { Go("countbl=true&RW=" + i); }
		function count(obj) { obj.value = obj.value.replace(/[^0-9.]/g, ""); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="editorder_main" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 6px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server" CssClass="MustFillItem">订单前缀：</asp:Label></TD>
					<TD><asp:TextBox id="txtPrev" runat="server" Width="60px" title="双击选择" ondblclick="OnDbClick('txtPrev')" onchange="OnBlur('txtPrev')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label6" runat="server">领料仓库：</asp:Label></TD>
					<TD colspan="3"><asp:RadioButtonList id="RadioButtonList1" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
						<asp:ListItem Value="计划仓库" Selected="True">计划仓库</asp:ListItem>
						<asp:ListItem Value="自行输入">自行输入</asp:ListItem>
					</asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server">起始销售订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtSale1" runat="server" Width="100px" title="双击选择" ondblclick="OnDbClick('txtSale1')" onchange="OnBlur('txtSale1')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label3" runat="server" CssClass="MustFillItem">结束销售订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtSale2" runat="server" Width="100px" title="双击选择" ondblclick="OnDbClick('txtSale2')" onchange="OnBlur('txtSale2')"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label4" runat="server">起始开工日期：</asp:Label></TD>
					<TD><asp:TextBox id="txtDate1" runat="server" Width="100px" title="双击选择" ondblclick="OnDbClick('txtDate1')" onchange="OnBlur('txtDate1')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label5" runat="server" CssClass="MustFillItem">结束开工日期：</asp:Label></TD>
					<TD><asp:TextBox id="txtDate2" runat="server" Width="100px" title="双击选择" ondblclick="OnDbClick('txtDate2')" onchange="OnBlur('txtDate2')"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
