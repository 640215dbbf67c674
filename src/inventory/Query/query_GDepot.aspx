<%@ Page language="c#" Codebehind="query_GDepot.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Query.query_GDepot" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>按仓库查询</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<frameset rows="*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_dialog" name="frame_dialog" src="query_GDepot_main.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
