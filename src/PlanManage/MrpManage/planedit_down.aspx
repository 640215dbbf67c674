<%@ Page language="c#" Codebehind="planedit_down.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpManage.planedit_down" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>planedit_down</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="planedit_down" method="post" runat="server">
			<input type="hidden" id="txtHidden" name="txtHidden" value="" runat="server">
			<input type="hidden" id="txtClientHidden" name="txtClientHidden" value="">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
