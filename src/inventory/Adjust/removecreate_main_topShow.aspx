<%@ Page language="c#" Codebehind="removecreate_main_topShow.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Adjust.removecreate_main_topShow" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>调拨单</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="removecreate_main_topShow" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="3" cellPadding="0" border="0" style="MARGIN: 6px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">前缀：</asp:Label></TD><TD noWrap><asp:TextBox id="txtPrefix" runat="server" Width="60px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server">单号：</asp:Label></TD><TD noWrap><asp:TextBox id="txtNumber" runat="server" Width="100px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label3" runat="server">日期：</asp:Label></TD><TD noWrap><asp:TextBox id="txtDate" runat="server" Width="100px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label6" runat="server">状态：</asp:Label></TD><TD noWrap><asp:TextBox id="txtState" runat="server" Width="100px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server">调出仓库：</asp:Label></TD><TD noWrap><asp:TextBox id="txtOutDepot" runat="server" Width="100px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label5" runat="server">调入仓库：</asp:Label></TD><TD noWrap><asp:TextBox id="txtInDepot" runat="server" Width="100px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
