<%@ Page language="c#" Codebehind="treelist.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.GameWindow.TreeList" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>游戏</title>
		<script language="javascript">
			// 点击游戏：工具条换成“全屏、取消”
			function OnClick_tvMenu()
			{
				parent.frames['frame_top'].location = 'ToolBar.aspx?action=VisibleToolbar2';
			}
		</script>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="TreeList" method="post" runat="server">
			<iewc:TreeView id="f_tvMenu" runat="server"></iewc:TreeView>
		</form>
	</body>
</HTML>
