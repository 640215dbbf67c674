<%@ Page language="c#" Codebehind="main_oil_add.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.carInfoManage.main_oil_add" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>main_oil_add</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="main_oil_add" method="post" runat="server">
			<table cellSpacing="2" cellPadding="2" border="0" style="FONT-SIZE: 9pt">
				<tr><td align="right"><asp:Label id="Label1" runat="server">日期</asp:Label></td><td><asp:TextBox id="Data" runat="server" Width="150px"></asp:TextBox></td><td align="right"><asp:Label id="Label2" runat="server">号牌号码</asp:Label></td><td><asp:DropDownList id="CarNum" runat="server" Width="150px"></asp:DropDownList></td></tr>
				<tr><td align="right"><asp:Label id="Label3" runat="server">路码表读数</asp:Label></td><td><asp:TextBox id="Road" runat="server" Width="150px"></asp:TextBox></td><td align="right"><asp:Label id="Label4" runat="server">里程数</asp:Label></td><td><asp:TextBox id="LiCengNum" runat="server" Width="150px"></asp:TextBox></td></tr>
				<tr><td align="right"><asp:Label id="Label5" runat="server">加油量</asp:Label></td><td><asp:TextBox id="OilInput" runat="server" AutoPostBack="True" Width="150px"></asp:TextBox></td><td align="right"><asp:Label id="Label6" runat="server">金额</asp:Label></td><td><asp:TextBox id="Price" runat="server" Width="150px"></asp:TextBox></td></tr>
				<tr><td align="right"><asp:Label id="Label7" runat="server">加油人</asp:Label></td><td><asp:TextBox id="OilPerson" runat="server" Width="150px"></asp:TextBox></td></tr>
				<tr><td align="right" vAlign="top"><asp:Label id="Label8" runat="server">备注</asp:Label></td><td colSpan="3"><textarea id="TEXTAREA1" runat="server" rows="4" cols="60"></textarea></td></tr>
			</table>
		</form>
	</body>
</HTML>
