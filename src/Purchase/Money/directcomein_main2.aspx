<%@ Page language="c#" Codebehind="directcomein_main2.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Money.directcomein_main2" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>directcomein_main2</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 表身的编辑框名为 yyy行_列：8 不含税单价, 9 含税单价, 10 原币不含税金额, 11 本币不含税金额, 12 税额,
		// 13 价税合计, 14 原因码, 16 发票日期, 17 税率；7 为验收数量
		function src() { return window.event ? window.event.srcElement : document.activeElement; }
		function cell(r, c) { return document.forms["directcomein_main2"].elements["yyy" + r + "_" + c]; }
		function num(r, c) { var o = cell(r, c); var v = o ? parseFloat(o.value) : 0; return isNaN(v) ? 0 : v; }
		function put(r, c, v) { var o = cell(r, c); if (o) o.value = Math.round(v * 10000) / 10000; }
		// 离开金额栏：按改动的一栏重算本行的单价、金额、税额和价税合计
		function mycomputeonblur()
		{
			var o = src(); if (!o || !o.name) return;
			var m = /^yyy(\d+)_(\d+)$/.exec(o.name); if (!m) return;
			var r = m[1], c = parseInt(m[2]);
			var qty = num(r, 7), rate = num(r, 17) / 100, x = 1;
			try { x = parseFloat(parent.frames["frame_main1"].document.getElementById("txtRate").value); } catch (e) { }
			if (isNaN(x) || x == 0) x = 1;
			var amount = num(r, 10);
			if (c == 8) amount = qty * num(r, 8);
			if (c == 9) amount = qty * num(r, 9) / (1 + rate);
			if (c == 13) amount = num(r, 13) / (1 + rate);
			var tax = (c == 12) ? num(r, 12) : amount * rate;
			if (c != 8) put(r, 8, qty == 0 ? 0 : amount / qty);
			if (c != 9) put(r, 9, qty == 0 ? 0 : (amount + tax) / qty);
			if (c != 10) put(r, 10, amount);
			put(r, 11, amount * x);
			if (c != 12) put(r, 12, tax);
			if (c != 13) put(r, 13, amount + tax);
		}
		// 离开原因码、发票日期、税率：带上框名回发，由服务器检查
		function post(q)
		{
			var o = src(); if (!o || !o.name) return;
			var f = document.forms["directcomein_main2"];
			f.action = "directcomein_main2.aspx?" + q + "=" + o.name;
			f.submit();
		}
		function reasononblur() { post("reasononblur"); }
		function dateonblur() { post("dateonblur"); }
		function rateonblur() { post("rateonblur"); }
		// 双击原因码、税率：没有把所选值连同框名放回 Session 的选择页，只选中框内文字，由用户输入
		function selectReasoninMain2() { var o = src(); if (o) o.select(); }
		// 双击发票日期：生产控制的日期选择页把所选日期放进 Session，返回后带上框名回发本页
		function selectDateinMain2()
		{
			var o = src(); if (!o || !o.name) return;
			JSU.dialog("../../Production/Working/selectdata.frame.aspx", 270, 280, "document.forms[0]", "directcomein_main2.aspx?clickedid_selectedDate=" + o.name);
		}
		function selectRateinMain2() { var o = src(); if (o) o.select(); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="directcomein_main2" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
