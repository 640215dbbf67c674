<%@ Page language="c#" Codebehind="work_left.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.work_left" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>办公用品</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="work_left" method="post" runat="server">
			<iewc:TreeView id="TreeView1" runat="server">
				<iewc:TreeNode Text="办公用品管理" Expanded="True">
					<iewc:TreeNode Text="用品类别" NavigateUrl="javascript:parent.frames['frame_top'].location='work_top.aspx?action=class';parent.frames['frame_main'].location='work_main_class.aspx';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="用品管理" NavigateUrl="javascript:parent.frames['frame_top'].location='work_top.aspx?action=manage';parent.frames['frame_main'].location='work_main_manage.aspx';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="用品预算" NavigateUrl="javascript:parent.frames['frame_top'].location='work_top.aspx?action=budget';parent.frames['frame_main'].location='work_main_budget.aspx';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="用品采购" NavigateUrl="javascript:parent.frames['frame_top'].location='work_top.aspx?action=pmanage';parent.frames['frame_main'].location='work_main_purchase_manage.aspx';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="采购查询" NavigateUrl="javascript:parent.frames['frame_top'].location='work_top.aspx?action=query';parent.frames['frame_main'].location='work_main_purchase_query.aspx';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="用品库存" NavigateUrl="javascript:parent.frames['frame_top'].location='work_top.aspx?action=things';parent.frames['frame_main'].location='work_main_things.aspx';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="部门领用" NavigateUrl="javascript:parent.frames['frame_top'].location='work_top.aspx?action=branch';parent.frames['frame_main'].location='work_main_branch.aspx';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="入库记录" NavigateUrl="javascript:parent.frames['frame_top'].location='work_top.aspx?action=store';parent.frames['frame_main'].location='work_main_store.aspx';void(0);"></iewc:TreeNode>
				</iewc:TreeNode>
			</iewc:TreeView>
		</form>
	</body>
</HTML>
