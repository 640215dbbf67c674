<%@ Page language="c#" Codebehind="documentparametersetting_documentsort_add.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.documentparametersetting_documentsort_add" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>公文类别</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击：记下是哪一栏并提交，服务器打开选择对话框
		function TextBoxes_OnDblClick(kind)
		{
			var f = document.forms[0];
			f.elements["HiddenCommon"].value = kind;
			f.submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="documentparametersetting_documentsort_add" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="2" cellPadding="2">
				<tr><td><asp:Label id="Label1" runat="server">类别名称：</asp:Label></td><td><asp:TextBox id="txtSortName" runat="server" Width="400px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">类别说明：</asp:Label></td><td><asp:TextBox id="txtSortDescription" runat="server" Width="400px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">归档权限：</asp:Label></td><td><asp:TextBox id="txtPigeonholePurview" runat="server" Width="400px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label4" runat="server">销毁权限：</asp:Label></td><td><asp:TextBox id="txtDestroyPurview" runat="server" Width="400px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label5" runat="server">拟制权限：</asp:Label></td><td><asp:TextBox id="txtMakePurview" runat="server" Width="400px"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
