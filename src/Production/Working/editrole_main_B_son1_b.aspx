<%@ Page language="c#" Codebehind="editrole_main_B_son1_b.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Working.editrole_main_B_son1_b" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>工序资源</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		function SubmitTo(query)
		{
			document.forms["editrole_main_B_son1_b"].action = "editrole_main_B_son1_b.aspx?" + query;
			document.forms["editrole_main_B_son1_b"].submit();
		}
		// 记下获得焦点的格子（删行、回传时用）
		function DataGridPro_OnFocus(name)
		{
			document.getElementById("Hidden1").value = name;
			return true;
		}
		// 资源编号修改后回传检查并带出名称；其他格子的值在确定时随表单提交
		function Blur(name, obj)
		{
			document.getElementById("Hidden1").value = name;
			if (!/Row0$/.test(name))
				return;
			SubmitTo("bl=true&txt=" + encodeURIComponent(obj.value));
		}
		// 双击：打开选择对话框
		function DBClick(name, obj)
		{
			SubmitTo("db=true&txtdb=" + encodeURIComponent(name));
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="editrole_main_B_son1_b" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<INPUT id="Hidden1" type="hidden" name="Hidden1" runat="server">
		</form>
	</body>
</HTML>
