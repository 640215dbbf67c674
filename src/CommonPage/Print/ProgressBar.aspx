<%@ Page language="c#" Codebehind="ProgressBar.aspx.cs" AutoEventWireup="false" Inherits="brametra.CommonPage.Print.ProgressBar" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>报表进度</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 预览进度由报表页写入会话：本页每秒提交一次，取得最新的进度
			window.setTimeout(function(){document.forms["ProgressBar"].submit();},1000);
		</script>
	</HEAD>
	<body leftMargin="4" topMargin="2" scroll="no" MS_POSITIONING="FlowLayout" style="FONT-SIZE: 9pt">
		<form id="ProgressBar" method="post" runat="server">
			<asp:Label id="Label1" runat="server" Visible="False">正在生成报表</asp:Label><asp:Label id="lblEllipsis" runat="server" Visible="False">……</asp:Label>
			<asp:Label id="lblProgressBar" runat="server" Visible="False" BackColor="#0A246A" Height="10px" Width="0px"></asp:Label>
			<asp:Label id="lblPercentage" runat="server" Visible="False">0%</asp:Label>
		</form>
	</body>
</HTML>
