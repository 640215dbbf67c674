<%@ Page language="c#" Codebehind="differencecost_setup.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardCost.differencecost_setup" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>设置</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="differencecost_setup" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0">
				<TR>
					<TD><asp:Label id="Label1" runat="server">可选字段</asp:Label></TD>
					<TD></TD>
					<TD><asp:Label id="Label2" runat="server">显示字段</asp:Label></TD>
					<TD></TD>
				</TR>
				<TR>
					<TD><asp:ListBox id="lstAll" runat="server" SelectionMode="Multiple" Rows="9" Width="120px"></asp:ListBox></TD>
					<TD align="center"><asp:Button id="btnAdd" runat="server" Text="&gt;" Width="36px"></asp:Button><BR><asp:Button id="btnAddAll" runat="server" Text="&gt;&gt;" Width="36px"></asp:Button><BR><asp:Button id="btnRemove" runat="server" Text="&lt;" Width="36px"></asp:Button><BR><asp:Button id="btnRemoveAll" runat="server" Text="&lt;&lt;" Width="36px"></asp:Button></TD>
					<TD><asp:ListBox id="lstShow" runat="server" SelectionMode="Multiple" Rows="9" Width="120px"></asp:ListBox></TD>
					<TD align="center"><asp:Button id="btnUp" runat="server" Text="上移"></asp:Button><BR><asp:Button id="btnDown" runat="server" Text="下移"></asp:Button></TD>
				</TR>
				<TR>
					<TD colSpan="4"><asp:Label id="Label3" runat="server">排序字段</asp:Label><asp:DropDownList id="ddlOrder" runat="server" Width="120px"></asp:DropDownList></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
