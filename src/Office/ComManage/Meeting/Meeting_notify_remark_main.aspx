<%@ Page language="c#" Codebehind="Meeting_notify_remark_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.Meeting.Meeting_notify_remark_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>Meeting_notify_remark_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Meeting_notify_remark_main" method="post" runat="server">
			<table cellSpacing="3" cellPadding="0" border="0">
				<tr><td colSpan="4"><asp:Label id="Label10" runat="server" Font-Bold="True">会议信息</asp:Label></td></tr>
				<tr><td><asp:Label id="Label1" runat="server">会议名称</asp:Label></td><td><asp:Label id="lbeMeetingName" runat="server"></asp:Label></td><td><asp:Label id="Label3" runat="server">会议主题</asp:Label></td><td><asp:Label id="lbeMeetingSubject" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="Label5" runat="server">开始时间</asp:Label></td><td><asp:Label id="lbeStartTime" runat="server"></asp:Label></td><td><asp:Label id="Label2" runat="server">结束时间</asp:Label></td><td><asp:Label id="lbeEndTime" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="Label4" runat="server">主 持 人</asp:Label></td><td><asp:Label id="lbeZhuchi" runat="server"></asp:Label></td><td><asp:Label id="Label7" runat="server">书 记 员</asp:Label></td><td><asp:Label id="lbeShuji" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="Label8" runat="server">登 记 人</asp:Label></td><td><asp:Label id="lbeDengji" runat="server"></asp:Label></td><td><asp:Label id="Label9" runat="server">登记时间</asp:Label></td><td><asp:Label id="lbeDengjiTime" runat="server"></asp:Label></td></tr>
				<tr><td colSpan="4"><asp:Label id="Label12" runat="server" Font-Bold="True">会议通知</asp:Label></td></tr>
			</table>
		</form>
	</body>
</HTML>
