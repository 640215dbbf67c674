<%@ Page language="c#" Codebehind="unit_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.CorporationInfo.unit_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>部门信息</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="unit_main" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label6" runat="server">部门编号</asp:Label></TD>
					<TD><asp:TextBox id="TxtNumber" runat="server" Width="200px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="label1" runat="server">部门名称</asp:Label></TD>
					<TD><asp:TextBox id="TextBox1" runat="server" Width="200px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label2" runat="server">负责人</asp:Label></TD>
					<TD><asp:TextBox id="TextBox2" runat="server" Width="200px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label3" runat="server">电话</asp:Label></TD>
					<TD><asp:TextBox id="TextBox3" runat="server" Width="200px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label4" runat="server">地址</asp:Label></TD>
					<TD><asp:TextBox id="TextBox4" runat="server" Width="300px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label5" runat="server">备注</asp:Label></TD>
					<TD><asp:TextBox id="TextBox5" runat="server" Width="300px" ReadOnly="True" TextMode="MultiLine" Rows="3"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
