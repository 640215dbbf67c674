<%@ Page language="c#" Codebehind="EquipmentInfo.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.EquipmentInfo.EquipmentInfo" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>设备信息</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body bgColor="#f0f4f8" MS_POSITIONING="GridLayout">
		<form id="EquipmentInfo" method="post" runat="server">
		</form>
	</body>
</HTML>
