<%@ Page language="c#" Codebehind="TreeMenu.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.GameSetup.TreeMenu" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>娱乐休闲菜单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 点击菜单：工具条的修改、删除可用（节点的链接在 frame_main 打开该菜单）
			function OnClick_tvMenu()
			{
				parent.frames['frame_top'].location = 'ToolBox.aspx?action=EnableDelete,EnableEdit';
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="TreeMenu" method="post" runat="server">
			<iewc:TreeView id="f_tvMenu" runat="server"></iewc:TreeView>
		</form>
	</body>
</HTML>
