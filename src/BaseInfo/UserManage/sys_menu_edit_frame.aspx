<%@ Page language="c#" Codebehind="sys_menu_edit_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.UserManage.sys_menu_edit_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>修改菜单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="sys_menu_edit_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarLabel id="lblTitle" Text="修改菜单（用上方“保存”或“取消”结束）"></iewc:ToolbarLabel>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label2" runat="server">菜单名称</asp:Label></TD>
					<TD><asp:TextBox id="txtMenu" runat="server" Width="250px"></asp:TextBox><asp:Label id="Label1" runat="server" ForeColor="Red">*</asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label3" runat="server">顺序</asp:Label></TD>
					<TD><asp:DropDownList id="ddlOrder" runat="server" Width="60px"></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label4" runat="server">开关</asp:Label></TD>
					<TD><asp:RadioButtonList id="rbSwitch" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="1" Selected="True">开</asp:ListItem><asp:ListItem Value="0">关</asp:ListItem></asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label5" runat="server">文件名称</asp:Label></TD>
					<TD><asp:TextBox id="txtFile" runat="server" Width="250px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label6" runat="server">图片名称</asp:Label></TD>
					<TD><asp:TextBox id="txtImage" runat="server" Width="250px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label7" runat="server">按钮说明</asp:Label></TD>
					<TD><asp:TextBox id="txtButton" runat="server" Width="250px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label8" runat="server">窗口大小</asp:Label></TD>
					<TD><asp:TextBox id="txtWindowSize" runat="server" Width="250px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label9" runat="server">各列宽度</asp:Label></TD>
					<TD><asp:TextBox id="txtColumnWidth" runat="server" Width="250px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label10" runat="server">菜单说明</asp:Label></TD>
					<TD><asp:TextBox id="txtDescription" runat="server" TextMode="MultiLine" Rows="4" Width="250px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
