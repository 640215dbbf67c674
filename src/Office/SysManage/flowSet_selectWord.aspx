<%@ Page language="c#" Codebehind="flowSet_selectWord.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.flowSet_selectWord" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>选择可写字段</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="flowSet_selectWord" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnOk" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table style="FONT-SIZE:9pt">
				<tr><td><asp:Label id="Label1" runat="server">可写字段</asp:Label></td><td></td><td><asp:Label id="Label2" runat="server">表单的其它字段</asp:Label></td></tr>
				<tr><td><asp:ListBox id="ListBox1" runat="server" Rows="10" Width="130px"></asp:ListBox></td>
					<td><asp:Button id="Button2" runat="server" Text="加入 ←"></asp:Button><br><br><asp:Button id="Button1" runat="server" Text="移出 →"></asp:Button></td>
					<td><asp:ListBox id="ListBox2" runat="server" Rows="10" Width="130px"></asp:ListBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
