<%@ Page language="c#" Codebehind="application_left.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.application_left" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>事务申请</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="application_left" method="post" runat="server">
			<iewc:TreeView id="TreeView1" runat="server">
				<iewc:TreeNode Text="事务申请" Expanded="True">
					<iewc:TreeNode Text="办公用品领用" NavigateUrl="javascript:parent.frames['frame_top'].location='application_top.aspx?action=neckthings';parent.frames['frame_middle'].location='application_middle.aspx?D_Bird=办公用品领用';parent.frames['frame_main'].location='bus.aspx?D_Bird=办公用品领用';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="办公用品采购" NavigateUrl="javascript:parent.frames['frame_top'].location='application_top.aspx?action=stock';parent.frames['frame_middle'].location='application_middle.aspx?D_Bird=办公用品采购';parent.frames['frame_main'].location='bus.aspx?D_Bird=办公用品采购';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="会议室" NavigateUrl="javascript:parent.frames['frame_top'].location='application_top.aspx?action=btnboardroom';parent.frames['frame_middle'].location='application_middle.aspx?D_Bird=会议室';parent.frames['frame_main'].location='bus.aspx?D_Bird=会议室';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="车辆维修" NavigateUrl="javascript:parent.frames['frame_top'].location='application_top.aspx?action=maintain';parent.frames['frame_middle'].location='application_middle.aspx?D_Bird=车辆维修';parent.frames['frame_main'].location='bus.aspx?D_Bird=车辆维修';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="用车" NavigateUrl="javascript:parent.frames['frame_top'].location='application_top.aspx?action=bus';parent.frames['frame_middle'].location='application_middle.aspx?D_Bird=用车';parent.frames['frame_main'].location='bus.aspx?D_Bird=用车';void(0);"></iewc:TreeNode>
				</iewc:TreeNode>
			</iewc:TreeView>
		</form>
	</body>
</HTML>
