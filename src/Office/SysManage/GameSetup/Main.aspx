<%@ Page language="c#" Codebehind="Main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.GameSetup.Main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>娱乐休闲设置</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Main" method="post" runat="server">
			<table cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 6px">
				<tr><td><asp:Label id="Label1" runat="server">菜单名称</asp:Label></td><td><asp:TextBox id="txtMenuName" runat="server" Width="260px" MaxLength="100"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">文件名称</asp:Label></td><td><asp:TextBox id="txtFileName" runat="server" Width="260px" MaxLength="255" ReadOnly="True"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">图标名称</asp:Label></td><td><asp:TextBox id="txtImageUrl" runat="server" Width="260px" MaxLength="100"></asp:TextBox></td></tr>
				<tr><td valign="top"><asp:Label id="Label4" runat="server">内容简介</asp:Label></td><td><asp:TextBox id="txtBriefContent" runat="server" Width="260px" Height="80px" TextMode="MultiLine"></asp:TextBox></td></tr>
				<tr><td valign="top"><asp:Label id="Label5" runat="server">操作说明</asp:Label></td><td><asp:TextBox id="txtDetailedContent" runat="server" Width="260px" Height="120px" TextMode="MultiLine"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
