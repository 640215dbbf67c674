<%@ Page language="c#" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>用品采购</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset rows="90,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="work_main_purchase_manage_add_top.aspx?action=<%=Server.UrlEncode(Request.QueryString["Event"])%>" frameBorder="0" scrolling="no">
		<frame id="frame_main" name="frame_main" src="work_main_purchase_manage_add_main.aspx?action=<%=Server.UrlEncode(Request.QueryString["Event"])%>" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
