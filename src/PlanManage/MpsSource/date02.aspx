<%@ Page language="c#" Codebehind="date02.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsSource.date02" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>date02</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="date02" method="post" runat="server">
			<asp:Label id="Label1" runat="server"></asp:Label>
			<script language="javascript">
			function startRefresh()
			{
				document.getElementById("Label1").innerHTML = "正在计算，请稍候……";
			}
			function doFilter()
			{
				window.setTimeout(function(){ document.forms[0].submit(); }, 1000);
			}
			</script>
		</form>
	</body>
</HTML>
