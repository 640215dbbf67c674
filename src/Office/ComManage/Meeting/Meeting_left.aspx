<%@ Page language="c#" Codebehind="Meeting_left.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.Meeting.Meeting_left" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>会议管理</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Meeting_left" method="post" runat="server">
			<iewc:TreeView id="f_tvMenu" runat="server">
				<iewc:TreeNode Text="会议管理" Expanded="True">
					<iewc:TreeNode Text="会议信息" NavigateUrl="javascript:parent.frames['frame_top'].location='Meeting_top.aspx?page=information';parent.frames['frame_main'].location='Meeting_information.aspx';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="会议登记" NavigateUrl="javascript:parent.frames['frame_top'].location='Meeting_top.aspx?page=register';parent.frames['frame_main'].location='Meeting_register.aspx';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="会议通知" NavigateUrl="javascript:parent.frames['frame_top'].location='Meeting_top.aspx?page=notift';parent.frames['frame_main'].location='Meeting_notift.aspx';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="会议纪要" NavigateUrl="javascript:parent.frames['frame_top'].location='Meeting_top.aspx?page=summary';parent.frames['frame_main'].location='Meeting_summary.aspx';void(0);"></iewc:TreeNode>
				</iewc:TreeNode>
			</iewc:TreeView>
		</form>
	</body>
</HTML>
