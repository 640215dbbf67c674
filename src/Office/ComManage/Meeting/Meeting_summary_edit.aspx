<%@ Page language="c#" Codebehind="Meeting_summary_edit.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.Meeting.Meeting_summary_edit" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>Meeting_summary_edit</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 工具条事件：IE 的 event，或 Chromium 中调用者传来的事件对象
		function TbEvent()
		{
			var e = toolbar_onbuttonclick.caller && toolbar_onbuttonclick.caller.arguments[0];
			if (!e || !e.srcNode) e = window.event;
			e.returnValue = false;
			return e;
		}
		// 工具条：保存（表单连同附件提交，clickbuttonIndex 为按钮的序号）；退出
		function toolbar_onbuttonclick()
		{
			var e = TbEvent(), f = document.forms["Meeting_summary_edit"];
			if (e.srcNode.id == "btnExit")
				window.close();
			else
			{
				f.action = "Meeting_summary_edit.aspx?action=buttonclick&clickbuttonIndex=" + e.index;
				f.submit();
			}
		}
		// 调整窗口大小（n：纪要已有的附件个数）：对话框加高到整张表单可见
		function ResizeWindow(n)
		{
			var d = document.body.scrollHeight - document.body.clientHeight, t = window.top;
			if (d <= 0)
				return;
			if (t.dialogHeight) t.dialogHeight = (parseInt(t.dialogHeight) + d) + "px";
			else try { t.resizeBy(0, d); } catch (x) {}
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Meeting_summary_edit" method="post" runat="server" enctype="multipart/form-data">
			<iewc:Toolbar id="f_toolbar" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="3" cellPadding="0" border="0">
				<tr><td noWrap><asp:Label id="Label1" runat="server">会议名称</asp:Label></td><td><asp:Label id="LbeMeetingName" runat="server"></asp:Label></td><td noWrap><asp:Label id="Label2" runat="server">会议主题</asp:Label></td><td><asp:Label id="LbeMeetingSubject" runat="server"></asp:Label></td></tr>
				<tr><td noWrap><asp:Label id="Label4" runat="server">纪要主题</asp:Label></td><td colSpan="3"><asp:TextBox id="txtTitle" runat="server" Width="380px"></asp:TextBox></td></tr>
				<tr><td noWrap vAlign="top"><asp:Label id="Label5" runat="server">纪要内容</asp:Label></td><td colSpan="3"><asp:TextBox id="txtContent" runat="server" Width="380px" Height="100px" TextMode="MultiLine"></asp:TextBox></td></tr>
				<tr><td noWrap><asp:Label id="Label6" runat="server">附件1</asp:Label></td><td colSpan="3"><input type="file" id="inputAttach1" name="inputAttach1" runat="server"></td></tr>
				<tr><td noWrap><asp:Label id="Label7" runat="server">附件2</asp:Label></td><td colSpan="3"><input type="file" id="inputAttach2" name="inputAttach2" runat="server"></td></tr>
				<tr><td noWrap><asp:Label id="Label9" runat="server">附件3</asp:Label></td><td colSpan="3"><input type="file" id="inputAttach3" name="inputAttach3" runat="server"></td></tr>
			</table>
			<span id="theFieldset" runat="server"></span>
		</form>
	</body>
</HTML>
