<%@ Page language="c#" Codebehind="beonthemove_left.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.document.beonthemove_left" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>公文办理</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="beonthemove_left" method="post" runat="server">
			<iewc:TreeView id="TreeView1" runat="server">
				<iewc:TreeNode Text="公文管理" Expanded="True">
					<iewc:TreeNode Text="公文拟制" NavigateUrl="javascript:parent.frames['frame_top'].location='beonthemove_top.aspx?action=workout';parent.frames['frame_main'].location='beonthemove_main_workout.aspx';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="公文登记" NavigateUrl="javascript:parent.frames['frame_top'].location='beonthemove_top.aspx?action=enregister';parent.frames['frame_main'].location='beonthemove_main_enregister.aspx';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="公文办理" NavigateUrl="javascript:parent.frames['frame_top'].location='beonthemove_top.aspx?action=transaction';parent.frames['frame_main'].location='beonthemove_main_transaction.aspx';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="公文催办" NavigateUrl="javascript:parent.frames['frame_top'].location='beonthemove_top.aspx?action=Hasten';parent.frames['frame_main'].location='beonthemove_main_Hasten.aspx';void(0);"></iewc:TreeNode>
					<iewc:TreeNode Text="公文转跳" NavigateUrl="javascript:parent.frames['frame_top'].location='beonthemove_top.aspx?action=TurnJump';parent.frames['frame_main'].location='beonthemove_main_TurnJump.aspx';void(0);"></iewc:TreeNode>
				</iewc:TreeNode>
			</iewc:TreeView>
		</form>
	</body>
</HTML>
