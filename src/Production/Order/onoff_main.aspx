<%@ Page language="c#" Codebehind="onoff_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Order.onoff_main" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>生产订单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 关闭日期格：双击选日期，离开时检查日期（页面按 RW 行号处理 date<i>）
		function DatedbClick(i)
		{
			document.forms["onoff_main"].action = "onoff_main.aspx?db=true&RW=" + i;
			document.forms["onoff_main"].submit();
		}
		function Dateblur(i)
		{
			document.forms["onoff_main"].action = "onoff_main.aspx?bl=true&RW=" + i;
			document.forms["onoff_main"].submit();
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="onoff_main" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
