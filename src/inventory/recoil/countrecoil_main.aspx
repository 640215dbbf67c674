<%@ Page language="c#" Codebehind="countrecoil_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.recoil.countrecoil_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>countrecoil_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="countrecoil_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap colSpan="2"><asp:Label id="Label6" runat="server" Font-Bold="True">倒冲计算</asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">年　　份：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox1" runat="server" Width="80px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server">月　　份：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox2" runat="server" Width="80px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server">开始日期：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox3" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label4" runat="server">结束日期：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox4" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label5" runat="server">仓库编号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox5" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
