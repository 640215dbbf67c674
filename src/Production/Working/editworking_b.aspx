<%@ Page language="c#" Codebehind="editworking_b.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Working.editworking_b" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>任务关系维护</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		function SubmitTo(query)
		{
			document.forms["editworking_b"].action = "editworking_b.aspx?" + query;
			document.forms["editworking_b"].submit();
		}
		// 记下获得焦点的格子（删除行、回传时用）
		function DataGridPro_OnFocus(name)
		{
			document.getElementById("Hidden1").value = name;
			return true;
		}
		// 工序号、前工序号输入后：到任务工序中检查并带出工序名称
		function IsOnBlur(name, obj)
		{
			if (obj.value == obj.defaultValue)
				return;
			document.getElementById("Hidden1").value = name;
			SubmitTo("bl=true&txtbl=" + encodeURIComponent(obj.value));
		}
		// 双击前工序号：打开任务工序选择对话框
		function DBClick(name, obj)
		{
			SubmitTo("db=true&txtdb=" + encodeURIComponent(name));
		}
		// 延迟时间修改后回传保存到表中
		function Chang(name, obj)
		{
			document.getElementById("Hidden1").value = name;
			SubmitTo("cg=true&txtdb=" + encodeURIComponent(obj.value));
		}
		// 格子中按回车不提交表单
		function MyOnKeyDown()
		{
			var e = window.event;
			if (e && e.keyCode == 13)
			{
				e.returnValue = false;
				return false;
			}
			return true;
		}
		function MyOnKeyUp()
		{
			return true;
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="editworking_b" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<INPUT id="Hidden1" type="hidden" name="Hidden1" runat="server">
		</form>
	</body>
</HTML>
