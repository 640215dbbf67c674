<%@ Page language="c#" Codebehind="Tip.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.UserManage.Tip" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>提示</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function Tip_Refresh()
			{
				// 每秒回发一次，更新完毕(Session["Tip"])后由服务器端关闭本窗口
				document.forms["Tip"].submit();
			}
			window.setTimeout("Tip_Refresh()",1000);
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Tip" method="post" runat="server">
			<asp:Label id="Label1" runat="server">正在更新缓存文件，请稍候……</asp:Label>
			<input id="LabelTip" type="text" name="LabelTip" readonly style="BORDER-STYLE:none;WIDTH:10px">
		</form>
	</body>
</HTML>
