<%@ Page language="c#" Codebehind="beonthemove_hasten_transaction.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.document.beonthemove_hasten_transaction" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>催办</title>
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
		<form id="beonthemove_hasten_transaction" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/yes.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/close.png"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table width="100%" style="FONT-SIZE:9pt">
				<tr><td><asp:Label id="Label1" runat="server">通知形式</asp:Label></td><td><asp:CheckBoxList id="CheckBoxList1" runat="server"><asp:ListItem Value="1">内部邮件</asp:ListItem><asp:ListItem Value="2">短信息</asp:ListItem></asp:CheckBoxList></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">通知对象</asp:Label></td><td><asp:RadioButtonList id="RadioButtonList1" runat="server"><asp:ListItem Value="1" Selected="True">办理人</asp:ListItem><asp:ListItem Value="2">办理人及附送人员</asp:ListItem></asp:RadioButtonList></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">附送</asp:Label></td><td><asp:TextBox id="txtFigure" runat="server" Width="300px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label4" runat="server">催办说明</asp:Label></td><td><asp:TextBox id="txtDescription" runat="server" TextMode="MultiLine" Rows="4" Width="300px"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
