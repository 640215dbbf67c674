<%@ Page language="c#" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>筛选</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<!-- 当前成本维护的筛选：costedit_top 打开它，本目录没有它自己的筛选页；costcheck_filter_frame 按 Session["AllFields"] 筛选，返回后 costedit_top 提交 costedit_right_up -->
	<frameset rows="*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_dialog" name="frame_dialog" src="costcheck_filter_frame.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
