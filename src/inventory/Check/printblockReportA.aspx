<%@ Page language="c#" Codebehind="printblockReportA.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Check.printblockReportA" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>点盘卡</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<style>
		.card { BORDER: #000 1px solid; MARGIN: 8px; WIDTH: 320px; BORDER-COLLAPSE: collapse; FONT-SIZE: 12px }
		.card TD { BORDER: #000 1px solid; HEIGHT: 22px; PADDING-LEFT: 4px }
		</style>
		<script language="javascript">
		// 生成 count 张空白点盘卡（卡号、仓库、物料、批号、数量、盘点人、日期），供盘点时手写
		function btn_onclick(count)
		{
			var html = "";
			for (var i = 1; i <= count; i++)
			{
				html += "<table class='card'><tr><td colspan='2' align='center'><b>点盘卡</b>　第 " + i + " 张</td></tr>"
					+ "<tr><td width='90'>盘点单号</td><td></td></tr><tr><td>仓库编号</td><td></td></tr>"
					+ "<tr><td>物料编号</td><td></td></tr><tr><td>批次编号</td><td></td></tr>"
					+ "<tr><td>盘点数量</td><td></td></tr><tr><td>盘点人</td><td></td></tr><tr><td>盘点日期</td><td></td></tr></table>";
			}
			document.getElementById("cards").innerHTML = html;
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="FlowLayout">
		<form id="printblockReportA" method="post" runat="server">
			<input type="button" value="打印" onclick="window.print()">
			<div id="cards"></div>
		</form>
	</body>
</HTML>
