<%@ Page language="c#" Codebehind="documentparametersetting_secretlevelpurview_add.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.documentparametersetting_secretlevelpurview_add" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>密级权限</title>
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
		<form id="documentparametersetting_secretlevelpurview_add" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="2" cellPadding="2">
				<tr><td><asp:Label id="Label1" runat="server">密级级别：</asp:Label></td><td><asp:DropDownList id="DropDownList1" runat="server" Width="80px"><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem></asp:DropDownList></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">密级名称：</asp:Label></td><td><asp:TextBox id="txtSecertName" runat="server" Width="400px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">密级说明：</asp:Label></td><td><asp:TextBox id="txtSecretDescription" runat="server" Width="400px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label4" runat="server">阅读内容权限：</asp:Label></td><td><asp:TextBox id="txtContentPurview" runat="server" Width="400px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label5" runat="server">查看标题权限：</asp:Label></td><td><asp:TextBox id="txtTitlePurview" runat="server" Width="400px"></asp:TextBox></td></tr>
				<tr><td></td><td><asp:Label id="Label6" runat="server">权限栏填用户帐号，以逗号分隔；双击选择</asp:Label></td></tr>
			</table>
		</form>
	</body>
</HTML>
