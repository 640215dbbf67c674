<%@ Page language="c#" Codebehind="sys_menu_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.UserManage.sys_menu_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>菜单内容</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="sys_menu_main" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label2" runat="server">菜单名称</asp:Label></TD>
					<TD><asp:TextBox id="txtMenu" runat="server" ReadOnly="True" Width="250px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label3" runat="server">顺序</asp:Label></TD>
					<TD><asp:TextBox id="txtOrder" runat="server" ReadOnly="True" Width="60px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label4" runat="server">开关</asp:Label></TD>
					<TD><asp:RadioButtonList id="rbSwitch" runat="server" Enabled="False" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="True" Selected="True">开</asp:ListItem><asp:ListItem Value="False">关</asp:ListItem></asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label5" runat="server">文件名称</asp:Label></TD>
					<TD><asp:TextBox id="txtFile" runat="server" ReadOnly="True" Width="250px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label6" runat="server">图片名称</asp:Label></TD>
					<TD><asp:TextBox id="txtImage" runat="server" ReadOnly="True" Width="250px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label7" runat="server">按钮说明</asp:Label></TD>
					<TD><asp:TextBox id="txtButton" runat="server" ReadOnly="True" Width="250px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label1" runat="server">窗口大小</asp:Label></TD>
					<TD><asp:TextBox id="txtWindowSize" runat="server" ReadOnly="True" Width="250px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label8" runat="server">各列宽度</asp:Label></TD>
					<TD><asp:TextBox id="txtColumnWidth" runat="server" ReadOnly="True" Width="250px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label9" runat="server">菜单说明</asp:Label></TD>
					<TD><asp:TextBox id="txtDescription" runat="server" ReadOnly="True" TextMode="MultiLine" Rows="4" Width="250px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
