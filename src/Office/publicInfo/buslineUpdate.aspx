<%@ Page language="c#" Codebehind="buslineUpdate.aspx.cs" AutoEventWireup="false" Inherits="brametra.office.publicInfo.buslineUpdate" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>公交线路更新</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="buslineUpdate" method="post" encType="multipart/form-data" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="4" cellPadding="0" border="0">
				<tr><td>数据文件(XML)</td><td><input type="file" id="File1" name="File1" runat="server" style="WIDTH: 240px"></td></tr>
				<tr><td>更新方式</td><td>
					<asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal">
						<asp:ListItem Value="append" Selected="True">追加</asp:ListItem>
						<asp:ListItem Value="replace">替换原有线路</asp:ListItem>
					</asp:RadioButtonList></td></tr>
			</table>
		</form>
	</body>
</HTML>
