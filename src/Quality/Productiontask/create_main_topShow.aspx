<%@ Page language="c#" Codebehind="create_main_topShow.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Productiontask.create_main_topShow" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>生产检验单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="create_main_topShow" method="post" runat="server">
			<table cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
				<tr><td><asp:Label id="Label1" runat="server">预设前缀</asp:Label></td><td><asp:TextBox id="txtPrefix" runat="server" Width="120px" ReadOnly="True"></asp:TextBox></td><td><asp:Label id="Label2" runat="server">报废单号</asp:Label></td><td><asp:TextBox id="txtScrapOddNumber" runat="server" Width="120px" ReadOnly="True"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">报废日期</asp:Label></td><td><asp:TextBox id="txtScrapDate" runat="server" Width="120px" ReadOnly="True"></asp:TextBox></td><td><asp:Label id="Label4" runat="server">状态</asp:Label></td><td><asp:TextBox id="txtStatus" runat="server" Width="120px" ReadOnly="True"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
