<%@ Page language="c#" Codebehind="measureid_search_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.EquipmentInfo.measureid_search_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>搜索</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="measureid_search_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label1" runat="server">搜索内容</asp:Label></TD>
					<TD><asp:TextBox id="txtSearch" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
