<%@ Page language="c#" Codebehind="query_goods.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Query.query_goods" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>按物料查询</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<frameset rows="*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_dialog" name="frame_dialog" src="query_goods_main.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
