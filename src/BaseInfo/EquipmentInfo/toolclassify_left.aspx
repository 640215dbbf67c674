<%@ Page language="c#" Codebehind="toolclassify_left.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.EquipmentInfo.toolclassify_left" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>工具分类维护</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="toolclassify_left" method="post" runat="server">
			<iewc:TreeView id="TreeView1" runat="server" Target="frame_main"></iewc:TreeView>
		</form>
	</body>
</HTML>
