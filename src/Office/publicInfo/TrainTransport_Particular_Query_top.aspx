<%@ Page language="c#" Codebehind="TrainTransport_Particular_Query_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.publicInfo.TrainTransport_Particular_Query_top" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>TrainTransport_Particular_Query_top</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="TrainTransport_Particular_Query_top" method="post" runat="server">
			<table cellSpacing="2" cellPadding="2">
				<tr><td noWrap><asp:Label id="Label5" runat="server">开车时间：</asp:Label></td><td><asp:TextBox id="TextBox1" runat="server" Width="120px"></asp:TextBox></td><td noWrap><asp:Label id="Label6" runat="server">到达时间：</asp:Label></td><td><asp:TextBox id="TextBox2" runat="server" Width="120px"></asp:TextBox></td><td noWrap><asp:Label id="Label7" runat="server">运行时间：</asp:Label></td><td><asp:TextBox id="TextBox3" runat="server" Width="120px"></asp:TextBox></td></tr>
				<tr><td noWrap><asp:Label id="Label8" runat="server">硬座票价：</asp:Label></td><td><asp:TextBox id="TextBox4" runat="server" Width="120px"></asp:TextBox></td><td noWrap><asp:Label id="Label9" runat="server">软座票价：</asp:Label></td><td><asp:TextBox id="TextBox5" runat="server" Width="120px"></asp:TextBox></td></tr>
				<tr><td noWrap><asp:Label id="Label10" runat="server">硬卧上铺：</asp:Label></td><td><asp:TextBox id="TextBox6" runat="server" Width="120px"></asp:TextBox></td><td noWrap><asp:Label id="Label11" runat="server">硬卧中铺：</asp:Label></td><td><asp:TextBox id="TextBox7" runat="server" Width="120px"></asp:TextBox></td><td noWrap><asp:Label id="Label12" runat="server">硬卧下铺：</asp:Label></td><td><asp:TextBox id="TextBox8" runat="server" Width="120px"></asp:TextBox></td></tr>
				<tr><td noWrap><asp:Label id="Label13" runat="server">软卧上铺：</asp:Label></td><td><asp:TextBox id="TextBox9" runat="server" Width="120px"></asp:TextBox></td><td noWrap><asp:Label id="Label14" runat="server">软卧下铺：</asp:Label></td><td><asp:TextBox id="TextBox10" runat="server" Width="120px"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
