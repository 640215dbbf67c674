<%@ Page language="c#" Codebehind="create_main2.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Petition.create_main2" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>请购明细</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 明细格失去焦点：带上格子的名称回发本页（OnBlur / dataonblur / numonblur / reasononblur），由服务器检查
		function post2(q)
		{
			var o = window.event ? window.event.srcElement : document.activeElement;
			if (!o || !o.name) return;
			var f = document.forms["create_main2"];
			f.action = "create_main2.aspx?" + q + "=" + o.name;
			f.submit();
		}
		function OnBlur() { post2("OnBlur"); }
		function dataonblur() { post2("dataonblur"); }
		function numonblur() { post2("numonblur"); }
		function reasononblur() { post2("reasononblur"); }
		// 双击选择：第一版的选择页不把选中值交回本页，这里只选中格内文字，由用户输入
		function selectText() { var o = window.event ? window.event.srcElement : null; if (o && o.select) o.select(); }
		function selectMaterielinMain2() { selectText(); }
		function selectDatainMain2() { selectText(); }
		function selectReasoninMain2() { selectText(); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="create_main2" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
