<%@ Page language="c#" Codebehind="todaywork.aspx.cs" AutoEventWireup="false" Inherits="brametra.office.assistant.ToDayWork" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>今日工作</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 打开公告内容（IE 用模态对话框，别的浏览器用新窗口）
		function OpenDialog(url, w, h)
		{
			if (window.showModalDialog)
				window.showModalDialog(url, window, "dialogWidth:" + w + "px;dialogHeight:" + h + "px;help:no;status:no;resizable:yes");
			else
				window.open(url, "", "width=" + w + ",height=" + h + ",resizable=yes,scrollbars=yes");
		}
		// 打开菜单页面（邮件、工作流、日程、考勤）；宽高为 0 时窗口自适应
		function OpenDialogEmail(url, w, h, menu)
		{
			var size = (w == "0" || h == "0") ? "width=" + (screen.availWidth - 10) + ",height=" + (screen.availHeight - 30) : "width=" + w + ",height=" + h;
			window.open(url, "menu" + menu, size + ",resizable=yes,scrollbars=yes");
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="FlowLayout">
		<form id="ToDayWork" method="post" runat="server">
			<iewc:TabStrip id="TabStrip1" runat="server" TargetID="MultiPage1">
				<iewc:Tab Text="公告通知"></iewc:Tab>
				<iewc:Tab Text="内部邮件"></iewc:Tab>
				<iewc:Tab Text="待办事宜"></iewc:Tab>
				<iewc:Tab Text="日程安排"></iewc:Tab>
			</iewc:TabStrip>
			<iewc:MultiPage id="MultiPage1" runat="server" Width="100%">
				<iewc:PageView id="PageView1">
					<asp:Panel id="Panel1" runat="server">
						<table width="100%">
							<tr><td><asp:Label id="bulletin1" runat="server"></asp:Label></td><td width="100"><asp:Label id="bulletinD1" runat="server"></asp:Label></td></tr>
							<tr><td><asp:Label id="bulletin2" runat="server"></asp:Label></td><td width="100"><asp:Label id="bulletinD2" runat="server"></asp:Label></td></tr>
							<tr><td><asp:Label id="bulletin3" runat="server"></asp:Label></td><td width="100"><asp:Label id="bulletinD3" runat="server"></asp:Label></td></tr>
							<tr><td><asp:Label id="bulletin4" runat="server"></asp:Label></td><td width="100"><asp:Label id="bulletinD4" runat="server"></asp:Label></td></tr>
							<tr><td><asp:Label id="bulletin5" runat="server"></asp:Label></td><td width="100"><asp:Label id="bulletinD5" runat="server"></asp:Label></td></tr>
							<tr><td><asp:Label id="bulletin6" runat="server"></asp:Label></td><td width="100"><asp:Label id="bulletinD6" runat="server"></asp:Label></td></tr>
							<tr><td><asp:Label id="bulletin7" runat="server"></asp:Label></td><td width="100"><asp:Label id="bulletinD7" runat="server"></asp:Label></td></tr>
							<tr><td><asp:Label id="bulletin8" runat="server"></asp:Label></td><td width="100"><asp:Label id="bulletinD8" runat="server"></asp:Label></td></tr>
							<tr><td><asp:Label id="bulletin9" runat="server"></asp:Label></td><td width="100"><asp:Label id="bulletinD9" runat="server"></asp:Label></td></tr>
							<tr><td><asp:Label id="bulletin10" runat="server"></asp:Label></td><td width="100"><asp:Label id="bulletinD10" runat="server"></asp:Label></td></tr>
						</table>
					</asp:Panel>
				</iewc:PageView>
				<iewc:PageView id="PageView2">
					<table width="100%"><asp:Literal id="LitEmail" runat="server"></asp:Literal></table>
				</iewc:PageView>
				<iewc:PageView id="PageView3">
					<table width="100%"><asp:Literal id="LitStayWork" runat="server"></asp:Literal></table>
				</iewc:PageView>
				<iewc:PageView id="PageView4">
					<table width="100%"><asp:Literal id="LitDayWork" runat="server"></asp:Literal></table>
				</iewc:PageView>
			</iewc:MultiPage>
		</form>
	</body>
</HTML>
