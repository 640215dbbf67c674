<%@ Page language="c#" Codebehind="address.aspx.cs" AutoEventWireup="false" Inherits="brametra.office.assistant.address" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Frameset//EN" >
<HTML>
	<HEAD>
		<title>通讯录</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<script language="javascript">
		// 列表显示的字段（设置窗口改写它）与可供选择的字段
		var strShowFileds = "";
		var strAllFileds = "姓名,昵称,性别,出生日期,职务,配偶,子女,单位名称,单位地址,单位邮编,单位电话,单位传真,家庭住址,家庭邮编,家庭电话,手机,寻呼机,电子邮件,OICQ_号码,ICQ_号码,备注";
		</script>
	</HEAD>
	<frameset rows="30,*" frameSpacing="0" frameBorder="0" border="0">
		<frame id="frame_top" name="frame_top" src="address_top.aspx" frameBorder="0" scrolling="no">
		<frame id="frame_main" name="frame_main" src="address_main.aspx" frameBorder="0" scrolling="auto">
	</frameset>
</HTML>
