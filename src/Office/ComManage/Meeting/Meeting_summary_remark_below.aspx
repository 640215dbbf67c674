<%@ Page language="c#" Codebehind="Meeting_summary_remark_below.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.Meeting.Meeting_summary_remark_below" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>Meeting_summary_remark_below</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Meeting_summary_remark_below" method="post" runat="server">
			<table cellSpacing="3" cellPadding="0" border="0">
				<tr><td noWrap><asp:Label id="Label1" runat="server">纪要主题</asp:Label></td><td><asp:Label id="lbeSummerSubject" runat="server"></asp:Label></td></tr>
				<tr><td noWrap><asp:Label id="Label2" runat="server">纪要时间</asp:Label></td><td><asp:Label id="lbeSummerTime" runat="server"></asp:Label></td></tr>
				<tr><td noWrap vAlign="top"><asp:Label id="Label3" runat="server">纪要内容</asp:Label></td><td><asp:TextBox id="txtContent" runat="server" Width="460px" Height="200px" TextMode="MultiLine"></asp:TextBox></td></tr>
				<tr><td noWrap><asp:Label id="Label4" runat="server"></asp:Label></td><td><asp:Label id="lbeAttach1" runat="server"></asp:Label></td></tr>
				<tr><td noWrap><asp:Label id="Label5" runat="server"></asp:Label></td><td><asp:Label id="lbeAttach2" runat="server"></asp:Label></td></tr>
				<tr><td noWrap><asp:Label id="Label6" runat="server"></asp:Label></td><td><asp:Label id="lbeAttach3" runat="server"></asp:Label></td></tr>
			</table>
			<span id="DivInfo" runat="server"></span>
		</form>
	</body>
</HTML>
