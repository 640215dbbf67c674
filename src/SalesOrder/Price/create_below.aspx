<%@ Page language="c#" Codebehind="create_below.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Price.create_below" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>create_below</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 表格中的输入框：双击选择物料、单位、税率（选择窗口把所选放进会话后返回 "SubmitForm"，本页回传取回）；
		// 双击产品配制：hiddenTxt 置为 true 后回传，由服务器打开特征选项选择
		function Choose(url, w, h)
		{
			JSU.dialog(url, w || 480, h || 350, function(r)
			{
				if (r == "SubmitForm")
					document.forms[0].submit();
			});
		}
		// 离开输入框时回传：服务器检查所填内容并带出相关数据（双击打开的选择窗口还开着时不回传，由它交回时回传）
		function Blur()
		{
			window.setTimeout(function()
			{
				if (!(window.JSU && JSU.pending.length))
					document.forms[0].submit();
			}, 0);
		}
		function dblclick() { Choose("public_dialog.aspx", 640, 450); }
		function dblclick1() { Choose("tian_unit_choose.aspx"); }
		function dblclick2() { Choose("cess_choose.aspx"); }
		function dblclick3()
		{
			var f = document.forms[0];
			f.elements["hiddenTxt"].value = "true";
			f.submit();
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="create_below" method="post" runat="server">
			<INPUT id="hiddenTxt" type="hidden" name="hiddenTxt" value="false">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
