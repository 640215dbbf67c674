<%@ Page language="c#" Codebehind="miniclass.cs" AutoEventWireup="false" Inherits="brametra.Inventory.Print.miniclass" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>商品代码选择</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<frameset rows="*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_dialog" name="frame_dialog" src="miniclass01.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
