<%@ Page language="c#" Codebehind="sys_logfile_content.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.UserManage.sys_logfile_content" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>日志附加文件</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="sys_logfile_content" method="post" runat="server">
			<asp:Label id="Label1" runat="server" Font-Bold="True">文件内容</asp:Label><BR>
			<asp:TextBox id="TextBox1" runat="server" TextMode="MultiLine" Rows="16" Width="100%" ReadOnly="True"></asp:TextBox><BR>
			<asp:Label id="Label2" runat="server">下载格式</asp:Label>
			<asp:DropDownList id="DropDownList1" runat="server"><asp:ListItem Value="doc">doc</asp:ListItem><asp:ListItem Value="xls">xls</asp:ListItem></asp:DropDownList>
			<asp:Button id="Button1" runat="server" Text="下载"></asp:Button>
			<asp:Label id="Label3" runat="server">　</asp:Label><asp:Label id="LabTip" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
