<%@ Page language="c#" Codebehind="address.aspx.cs" AutoEventWireup="false" Inherits="brametra.office.assistant.address" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>通讯录</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<script language="javascript">
		// 列表显示的字段（设置窗口改写它）
		var strShowFileds = "";
		</script>
	</HEAD>
	<frameset rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="address_top.aspx" frameBorder="0" scrolling="no">
		<frame id="frame_main" name="frame_main" src="about:blank" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
