<%@ Page language="c#" Codebehind="documentparametersetting_left.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.GameSetup.documentparametersetting_left" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>公文参数设置</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 选择一项设置：工具条换成该项的按钮，主框架显示该项的列表
			function show(action, page)
			{
				parent.frames['frame_top'].location = '../documentparametersetting_top.aspx?action=' + action;
				parent.frames['frame_main'].location = '../' + page;
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="documentparametersetting_left" method="post" runat="server">
			<iewc:TreeView id="TreeView1" runat="server">
				<iewc:TreeNode Text="公文参数" Expanded="True">
					<iewc:TreeNode Text="公文类别" NavigateUrl="javascript:show('DocumentSort','documentparametersetting_main_documentsort.aspx')"></iewc:TreeNode>
					<iewc:TreeNode Text="办理工作定义" NavigateUrl="javascript:show('transactiondefine','documentparametersetting_main_transactiondefine.aspx')"></iewc:TreeNode>
					<iewc:TreeNode Text="公文模板" NavigateUrl="javascript:show('DocumentModel','documentparametersetting_main_documentmodel.aspx')"></iewc:TreeNode>
					<iewc:TreeNode Text="流程模板" NavigateUrl="javascript:show('FlowModel','documentparametersetting_main_FlowModel.aspx')"></iewc:TreeNode>
					<iewc:TreeNode Text="密级权限" NavigateUrl="javascript:show('SecretLevel','documentparametersetting_main_secretlevelpurview.aspx')"></iewc:TreeNode>
					<iewc:TreeNode Text="日志管理" NavigateUrl="javascript:show('logmanagement','documentparametersetting_main_logmanagement.aspx')"></iewc:TreeNode>
				</iewc:TreeNode>
			</iewc:TreeView>
		</form>
	</body>
</HTML>
