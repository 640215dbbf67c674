<%@ Page language="c#" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title><%=Server.HtmlEncode(Request.QueryString["MenuName"]==null ? "车辆信息管理" : Request.QueryString["MenuName"])%></title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="top1" name="top1" src="top.aspx?nCarNO=<%=Server.UrlEncode(Request.QueryString["MenuName"]==null ? "车辆信息管理" : Request.QueryString["MenuName"])%>" frameBorder="0" scrolling="no">
		<frame id="main" name="main" src="about:blank" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
