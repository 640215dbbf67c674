<%@ Page language="c#" Codebehind="MainFrame.aspx.cs" AutoEventWireup="false" Inherits="brametra.MainFrame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>主框架</title>
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 写一个 Cookie（一年有效）
		function SetCookie(sName,sValue)
		{
			var dtExpires=new Date();
			dtExpires.setFullYear(dtExpires.getFullYear()+1);
			document.cookie=sName+"="+escape(sValue)+"; expires="+dtExpires.toGMTString()+"; path=/";
		}
		</script>
		<script language="javascript" src="CustomControl/Thumb.js"></script>
	</HEAD>
	<body style="BACKGROUND-COLOR: window" MS_POSITIONING="GridLayout">
		<IE:HOMEPAGE id="oHomePage" style="BEHAVIOR: url(#default#homepage)"></IE:HOMEPAGE>
		<script language="javascript">
		// 设为首页只有 IE 的 homepage 行为能做；别的浏览器里当作已经是首页
		if(document.getElementById('oHomePage').isHomePage==null)
		{
			oHomePage=document.getElementById('oHomePage');
			oHomePage.isHomePage=function(sUrl){return true;};
			oHomePage.setHomePage=function(sUrl){};
		}
		</script>
		<form id="MainFrame" method="post" runat="server">
		</form>
	</body>
</HTML>
