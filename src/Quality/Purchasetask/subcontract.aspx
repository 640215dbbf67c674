<%@ Page language="c#" Codebehind="subcontract.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Purchasetask.subcontract" %>
<!DOCTYPE HTML>
<html><head>
		<title>委外检验任务生成</title>
		<META http-equiv=Content-Type content="text/html; charset=gb2312">
		<meta content="Microsoft Visual Studio .NET 7.1" name=GENERATOR></head>
	<frameset id="frame_outside" rows="*" frameSpacing=0 frameBorder=0 >
		<FRAME id="main" name="main" src="subcontract_main.aspx" frameSpacing=0 frameBorder=0 scrolling="auto"  >
