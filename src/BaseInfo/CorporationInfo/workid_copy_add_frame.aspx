<%@ Page language="c#" Codebehind="workid_copy_add_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.CorporationInfo.workid_copy_add_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>复制增加员工</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="workid_copy_add_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label1" runat="server">员工编号</asp:Label></TD>
					<TD><asp:TextBox id="txt_number" runat="server" Width="150px" MaxLength="8"></asp:TextBox><asp:Label id="Label6" runat="server" ForeColor="Red">*</asp:Label><asp:RegularExpressionValidator id="revnumber" runat="server" ControlToValidate="txt_number" ValidationExpression="\w{1,8}" Display="None" EnableClientScript="False"></asp:RegularExpressionValidator></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label2" runat="server">员工姓名</asp:Label></TD>
					<TD><asp:TextBox id="txtname" runat="server" Width="150px" MaxLength="10"></asp:TextBox><asp:Label id="Label7" runat="server" ForeColor="Red">*</asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label3" runat="server">部门</asp:Label></TD>
					<TD><asp:DropDownList id="ddlbranch" runat="server" Width="150px"></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label4" runat="server">电话</asp:Label></TD>
					<TD><asp:TextBox id="Txtphone" runat="server" Width="150px" MaxLength="20"></asp:TextBox><asp:RegularExpressionValidator id="revphone" runat="server" ControlToValidate="Txtphone" ValidationExpression="[0-9\-\(\)\s]+" Display="None" EnableClientScript="False"></asp:RegularExpressionValidator></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label5" runat="server">用户帐号</asp:Label></TD>
					<TD><asp:DropDownList id="ddluseraccunts" runat="server" Width="150px"></asp:DropDownList></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
