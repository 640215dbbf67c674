<%@ Page language="c#" Codebehind="editdate_b.cs" AutoEventWireup="false" Inherits="brametra.Production.Working.editdate_b" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>工序日期修改</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击日期格：记下格子的名称，提交后由服务器打开日期选择对话框
		function Dbclick(name, obj)
		{
			document.getElementById("Hidden1").value = name;
			document.forms["editdate_b"].action = "editdate_b.aspx?db=true";
			document.forms["editdate_b"].submit();
		}
		// 负荷格中按回车不提交表单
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
		<form id="editdate_b" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<INPUT id="Hidden1" type="hidden" name="Hidden1" runat="server">
		</form>
	</body>
</HTML>
