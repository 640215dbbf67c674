<%@ Page language="c#" Codebehind="balance_add_left.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.FinanceInfo.balance_add_left" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>结算方式</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="balance_add_left" method="post" runat="server">
			<iewc:TreeView id="TreeView" runat="server" Target="frame_dialog">
				<iewc:TreeNode Text="结算方式" Expanded="True"></iewc:TreeNode>
			</iewc:TreeView>
		</form>
	</body>
</HTML>
