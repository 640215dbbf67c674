<%@ Page language="c#" Codebehind="PleaseLogin.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.EquipmentInfo.PleaseLogin" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>请先登录</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body MS_POSITIONING="FlowLayout">
		<form id="PleaseLogin" method="post" runat="server">
			<P align="center" style="MARGIN-TOP: 80px; FONT-SIZE: 11pt">您还没有登录或者登录已经超时，请<A href="<%=Request.ApplicationPath%>/Login.aspx" target="_top">重新登录</A>。</P>
		</form>
	</body>
</HTML>
