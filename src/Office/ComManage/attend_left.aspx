<%@ Page language="c#" Codebehind="attend_left.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.attend_left" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>考勤管理</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="attend_left" method="post" runat="server">
			<iewc:TreeView id="TreeView1" runat="server">
				<iewc:TreeNode Text="考勤管理" Expanded="True">
					<iewc:TreeNode Text="上下班登记" NavigateUrl="javascript:parent.frames['frame_top'].location='attend_top.aspx?action=attend';parent.frames['frame_main'].location='attend_main_attend.aspx';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="外出登记" NavigateUrl="javascript:parent.frames['frame_top'].location='attend_top.aspx?action=out';parent.frames['frame_main'].location='attend_main_out.aspx';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="请假登记" NavigateUrl="javascript:parent.frames['frame_top'].location='attend_top.aspx?action=leave';parent.frames['frame_main'].location='attend_main_leave.aspx';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="出差登记" NavigateUrl="javascript:parent.frames['frame_top'].location='attend_top.aspx?action=errand';parent.frames['frame_main'].location='attend_main_errand.aspx';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="考勤统计" NavigateUrl="javascript:parent.frames['frame_top'].location='attend_top.aspx';parent.frames['frame_main'].location='attend_main_Particular.aspx';void(0);"></iewc:TreeNode>
				</iewc:TreeNode>
			</iewc:TreeView>
		</form>
	</body>
</HTML>
