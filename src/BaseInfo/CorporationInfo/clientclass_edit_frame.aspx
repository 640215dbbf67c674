<%@ Page language="c#" Codebehind="clientclass_edit_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.CorporationInfo.clientclass_edit_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>修改客户分类</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="clientclass_edit_frame" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label1" runat="server">分类编号</asp:Label></TD>
					<TD><asp:TextBox id="txtNumber" runat="server" Width="200px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label2" runat="server">分类名称</asp:Label></TD>
					<TD><asp:TextBox id="TxtName" runat="server" Width="200px"></asp:TextBox><asp:Label id="Label4" runat="server" ForeColor="Red">*</asp:Label></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
