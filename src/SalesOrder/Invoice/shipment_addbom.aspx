<%@ Page language="c#" Codebehind="shipment_addbom.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Invoice.shipment_addbom" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>shipment_addbom</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 明细行（由服务器生成）：改过的栏位离开时提交，由服务器带出物料名称、单位、定价并算出金额、税额、价税合计
		function Blur()
		{
			var t = window.event ? window.event.srcElement : null;
			if (t && t.value != t.defaultValue)
				document.forms[0].submit();
		}
		// 双击物料编号、客户物料编号、销售订单行号、批号：服务器打开相应的选择页
		function Pick(name) { document.all[name].value = "true"; document.forms[0].submit(); }
		function dblclick() { Pick("hiddenBomID"); }
		function dblclick3() { Pick("hiddenClientBomID"); }
		function dblSaleOrderRowID() { Pick("hiddenSaleOrderRowID"); }
		function dblBatchID() { Pick("hiddenBatchID"); }
		// 销售订单号码、单位、税率、仓库编号、原因码：直接输入
		function dblSaleOrderID() { }
		function dblclick1() { }
		function dblclick2() { }
		function dblclick5() { }
		function dblclick6() { }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="shipment_addbom" method="post" runat="server">
			<input type="hidden" name="hiddenBomID" value="false"> <input type="hidden" name="hiddenClientBomID" value="false">
			<input type="hidden" name="hiddenSaleOrderRowID" value="false"> <input type="hidden" name="hiddenBatchID" value="false">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
