<%@ Page language="c#" Codebehind="work_main_branch_particular.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.work_main_branch_particular" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>work_main_branch_particular</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="work_main_branch_particular" method="post" runat="server">
			<table cellSpacing="2" cellPadding="2" border="0" style="FONT-SIZE: 9pt">
				<tr><td align="right"><asp:Label id="Label1" runat="server">登记序号</asp:Label></td><td><asp:TextBox id="TextBox1" runat="server"></asp:TextBox></td></tr>
				<tr><td align="right"><asp:Label id="Label2" runat="server">申请数量</asp:Label></td><td><asp:TextBox id="TextBox2" runat="server"></asp:TextBox></td></tr>
				<tr><td align="right"><asp:Label id="Label3" runat="server">申请人</asp:Label></td><td><asp:TextBox id="TextBox3" runat="server"></asp:TextBox></td></tr>
				<tr><td align="right"><asp:Label id="Label4" runat="server">登记时间</asp:Label></td><td><asp:TextBox id="TextBox4" runat="server"></asp:TextBox></td></tr>
				<tr><td align="right"><asp:Label id="Label5" runat="server">用品编号</asp:Label></td><td><asp:TextBox id="TextBox5" runat="server"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
