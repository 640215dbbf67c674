<%@ Page language="c#" Codebehind="attend_main_wang.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.attend_main_wang" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>attend_main_wang</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="attend_main_wang" method="post" runat="server">
			<table cellSpacing="3" cellPadding="0" border="0">
				<tr><td noWrap><asp:Label id="Label1" runat="server">部门</asp:Label></td><td><asp:TextBox id="TextBox1" runat="server" Width="90px"></asp:TextBox></td><td noWrap><asp:Label id="Label2" runat="server">姓名</asp:Label></td><td><asp:TextBox id="TextBox2" runat="server" Width="90px"></asp:TextBox></td></tr>
				<tr><td noWrap><asp:Label id="Label9" runat="server">日期</asp:Label></td><td><asp:TextBox id="txtTime" runat="server" Width="90px"></asp:TextBox></td></tr>
				<tr><td noWrap><asp:Label id="Label3" runat="server"></asp:Label></td><td><asp:TextBox id="txtTime1" runat="server" Width="90px"></asp:TextBox></td><td noWrap><asp:Label id="Label4" runat="server"></asp:Label></td><td><asp:TextBox id="txtTime2" runat="server" Width="90px"></asp:TextBox></td></tr>
				<tr><td noWrap><asp:Label id="Label5" runat="server"></asp:Label></td><td><asp:TextBox id="txtTime3" runat="server" Width="90px"></asp:TextBox></td><td noWrap><asp:Label id="Label6" runat="server"></asp:Label></td><td><asp:TextBox id="txtTime4" runat="server" Width="90px"></asp:TextBox></td></tr>
				<tr><td noWrap><asp:Label id="Label7" runat="server"></asp:Label></td><td><asp:TextBox id="txtTime5" runat="server" Width="90px"></asp:TextBox></td><td noWrap><asp:Label id="Label8" runat="server"></asp:Label></td><td><asp:TextBox id="txtTime6" runat="server" Width="90px"></asp:TextBox></td></tr>
			</table>
			<asp:TextBox id="txtType1" runat="server" style="DISPLAY: none"></asp:TextBox>
			<asp:TextBox id="txtType2" runat="server" style="DISPLAY: none"></asp:TextBox>
			<asp:TextBox id="txtType3" runat="server" style="DISPLAY: none"></asp:TextBox>
			<asp:TextBox id="txtType4" runat="server" style="DISPLAY: none"></asp:TextBox>
			<asp:TextBox id="txtType5" runat="server" style="DISPLAY: none"></asp:TextBox>
			<asp:TextBox id="txtType6" runat="server" style="DISPLAY: none"></asp:TextBox>
		</form>
	</body>
</HTML>
