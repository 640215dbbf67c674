<%@ Page language="c#" Codebehind="bomedit_below.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.bomedit_below" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>产品结构维护</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 新增子项的输入行（由服务器生成）：子项编号离开时提交，由服务器填出物料名称等；
		// 双击子项编号打开物料公共查询（选中的物料经 BomID1 放回）
		function txtBlur()
		{
			var t = document.getElementsByName("text0")[0];
			if (t && t.value != t.defaultValue)
				document.forms[0].submit();
		}
		function dblclick()
		{
			var r = window.showModalDialog("public1_dialog.aspx", null, "dialogWidth:700px;dialogHeight:480px;help:no;resizable:yes;status:no");
			if (r == "SubmitForm")
				document.forms[0].submit();
		}
		// 产品配制：没有页面给出 ProductItem，直接输入
		function dblclick1() { }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="bomedit_below" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
