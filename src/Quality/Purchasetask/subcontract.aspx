<!DOCTYPE HTML>
<html><head>
		<title>选择委外单</title>
		<META http-equiv=Content-Type content="text/html; charset=gb2312">
		<meta content="Microsoft Visual Studio .NET 7.1" name=GENERATOR></head>
	<frameset id="frame_outside" rows="80,*" frameSpacing=0 frameBorder=0 >
		<FRAME id="frame_top" name="frame_top" src="stock_choose1_top.aspx" frameSpacing=0 frameBorder=0 noResize scrolling="no">
		<FRAME id="frame_main" name="frame_main" src="stock_choose1_main.aspx" frameSpacing=0 frameBorder=0 scrolling="auto"  >
