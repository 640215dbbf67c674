<%@ Page language="c#" Codebehind="documentparametersetting_transactiondefine_add.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.documentparametersetting_transactiondefine_add" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>办理工作定义</title>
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
		<form id="documentparametersetting_transactiondefine_add" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="2" cellPadding="2">
				<tr><td><asp:Label id="Label1" runat="server">编号：</asp:Label></td><td><asp:TextBox id="txtNumber" runat="server" Width="60px" MaxLength="2"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">工作名称：</asp:Label></td><td><asp:TextBox id="txtJobName" runat="server" Width="400px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">前提工作：</asp:Label></td><td><asp:TextBox id="txtPreconditionWork" runat="server" Width="400px" ReadOnly="True" ToolTip="双击选择"></asp:TextBox></td></tr>
				<tr><td></td><td><asp:CheckBox id="CheckBox1" runat="server" Text="定制流程权限"></asp:CheckBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
