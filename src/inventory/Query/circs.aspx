<%@ Page language="c#" Codebehind="bill_choose.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Query.circs" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>库存状况查询</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		// circs_top: 'C' (按仓库明细) shows the lower detail frame, 'A' hides it
		function frameset_resize(kind)
		{
			document.getElementById("frameset_main").rows = (kind == "C") ? "50%,*" : "*,0";
		}
		</script>
	</HEAD>
	<frameset rows="28,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="circs_top.aspx" frameBorder="0" scrolling="no" noresize>
		<frameset cols="240,*" frameSpacing="2" frameBorder="1" border="2">
			<frame id="frame_left" name="frame_left" src="circs_leftA.aspx" frameBorder="1" scrolling="auto">
			<frameset id="frameset_main" rows="*,0" frameSpacing="2" frameBorder="1" border="2">
				<frame id="frame_main_top" name="frame_main_top" src="circs_mainA.aspx" frameBorder="1" scrolling="auto">
				<frame id="frame_main_down" name="frame_main_down" src="about:blank" frameBorder="1" scrolling="auto">
			</frameset>
		</frameset>
	</frameset>
</HTML>
