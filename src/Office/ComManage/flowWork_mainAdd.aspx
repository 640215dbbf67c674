<%@ Page language="c#" Codebehind="flowWork_mainAdd.aspx.cs" AutoEventWireup="false" Inherits="brametra.office.ComManage.flowWork_mainAdd" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>发起工作</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="flowWork_mainAdd" method="post" runat="server">
			<table cellSpacing="0" cellPadding="6" border="0" style="FONT-SIZE: 9pt">
				<tr>
					<td><asp:Label id="Label1" runat="server">工作名称</asp:Label></td>
					<td><asp:TextBox id="TextBox1" runat="server" Width="240px"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label2" runat="server">工作流程</asp:Label></td>
					<td><asp:DropDownList id="DropDownList1" runat="server" Width="240px"></asp:DropDownList></td>
				</tr>
			</table>
		</form>
	</body>
</HTML>
