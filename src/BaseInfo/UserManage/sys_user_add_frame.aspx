<%@ Page language="c#" Codebehind="sys_user_add_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.UserManage.sys_user_add_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>增加用户</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="sys_user_add_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnNext" Text="下一条" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label1" runat="server">用户帐号</asp:Label></TD>
					<TD><asp:TextBox id="txtUserName" runat="server" MaxLength="18" Width="150px"></asp:TextBox><asp:Label id="Label6" runat="server" ForeColor="Red">*</asp:Label><asp:RegularExpressionValidator id="vldUserName" runat="server" ControlToValidate="txtUserName" ValidationExpression="[A-Za-z0-9_]{1,18}" Display="None" EnableClientScript="False"></asp:RegularExpressionValidator></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label2" runat="server">用户口令</asp:Label></TD>
					<TD><asp:TextBox id="txtPassword" runat="server" MaxLength="18" Width="150px"></asp:TextBox><asp:Label id="Label7" runat="server" ForeColor="Red">*</asp:Label><asp:RegularExpressionValidator id="vldPassword" runat="server" ControlToValidate="txtPassword" ValidationExpression="[A-Za-z0-9_]{1,18}" Display="None" EnableClientScript="False"></asp:RegularExpressionValidator></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label3" runat="server">岗位编号</asp:Label></TD>
					<TD><asp:DropDownList id="ddlPosition" runat="server" Width="150px"></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label4" runat="server">开关</asp:Label></TD>
					<TD><asp:RadioButtonList id="rbSwitch" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="True" Selected="True">开</asp:ListItem><asp:ListItem Value="False">关</asp:ListItem></asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label5" runat="server">备注</asp:Label></TD>
					<TD><asp:TextBox id="txtDescription" runat="server" TextMode="MultiLine" Rows="4" Width="200px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
