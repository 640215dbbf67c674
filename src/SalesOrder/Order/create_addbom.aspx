<%@ Page language="c#" Codebehind="create_addbom.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Order.create_addbom" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>create_addbom</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 明细行（由服务器生成）：数量、单价、折扣率改过后离开时提交，由服务器算出金额、税额、价税合计
		function Blur()
		{
			var t = window.event ? window.event.srcElement : null;
			if (t && t.value != t.defaultValue)
				document.forms[0].submit();
		}
		// 双击物料编号：物料公共选择；双击客户物料编号：客户物料选择；双击产品配制：特征选项选择
		function dblclick() { document.all.hiddenBomID.value = "true"; document.forms[0].submit(); }
		function dblclick3() { document.all.hiddenClientBomID.value = "true"; document.forms[0].submit(); }
		function dblclick4() { document.all.hiddenProduct.value = "true"; document.forms[0].submit(); }
		// 单位、税率、预出仓库、原因码、日期：直接输入（服务器不为它们打开选择页）
		function dblclick1() { }
		function dblclick2() { }
		function dblclick5() { }
		function dblclick6() { }
		function dblClickDate() { }
		function dblClickDate1() { }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="create_addbom" method="post" runat="server">
			<input type="hidden" name="hiddenBomID" value="false"> <input type="hidden" name="hiddenClientBomID" value="false">
			<input type="hidden" name="hiddenProduct" value="false">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
