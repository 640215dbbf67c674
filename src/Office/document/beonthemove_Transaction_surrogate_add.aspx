<%@ Page language="c#" Codebehind="beonthemove_Transaction_surrogate_add.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.document.beonthemove_Transaction_surrogate_add" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>增加代理</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击：记下是哪一栏并提交，服务器打开日历或人员、部门选择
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
		<form id="beonthemove_Transaction_surrogate_add" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/yes.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnNext" Text="继续" ImageUrl="~/images/next.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/close.png"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table width="100%" style="FONT-SIZE:9pt">
				<tr><td><asp:Label id="Label1" runat="server">公文类别</asp:Label></td><td><asp:DropDownList id="ddlSort" runat="server"></asp:DropDownList></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">代理人</asp:Label></td><td><asp:TextBox id="txtChoosePerson" runat="server"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
