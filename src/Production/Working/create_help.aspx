<%@ Page language="c#" Codebehind="create_help.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Working.create_help" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>生产订单下达帮助</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<body MS_POSITIONING="GridLayout">
		<form id="create_help" method="post" runat="server">
			<H3>生产订单下达</H3>
			<P>把一个范围内已审核的生产订单下达到车间：按订单物料的工艺路线生成任务工序、工序关系、工序资源，按产品结构生成工序用料和限额领料。</P>
			<P>结束生产订单号、结束行号和开工日期的截止日必须填写；起始生产订单号为空时从第一张订单开始，起始开工日期为空时不限。双击文本框可以选择订单或日期。</P>
			<P>“下达未下达的订单”只下达还没有车间任务的订单行；“重新下达”把还没有完工数量的已下达订单行的任务删除后重新生成。</P>
		</form>
	</body>
</HTML>
