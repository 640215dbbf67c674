<%@ Page language="c#" Codebehind="Query.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ExamineApprove.Query" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>事务申请查询打印</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
	</HEAD>
	<frameset rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="../ExamineQuery/query_top.aspx" frameBorder="0" scrolling="auto">
		<frame id="frame_main" name="frame_main" src="../ExamineQuery/Query_main.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
