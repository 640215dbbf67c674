<%@ Page language="c#" Codebehind="application_btnboardroom.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.application_btnboardroom" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>会议室申请</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		function F() { return document.forms["application_btnboardroom"]; }
		// 工具条：确定提交申请；关闭；查看会议室预定情况
		// 工具条事件：IE 的 event，或 Chromium 中调用者传来的事件对象
		function TbEvent()
		{
			var e = toolbar_onbuttonclick.caller && toolbar_onbuttonclick.caller.arguments[0];
			if (!e || !e.srcNode) e = window.event;
			e.returnValue = false;
			return e;
		}
		function toolbar_onbuttonclick()
		{
			var id = TbEvent().srcNode.id, f = F();
			if (id == "btnOk")
			{
				for (var i = 1; i <= 3; i++) { var x = document.getElementById("File" + i); if (x) x.disabled = false; }
				f.action = "application_btnboardroom.aspx?Event=btnOk";
				f.submit();
			}
			else if (id == "btnExit")
				window.close();
			return false;
		}
		// 双击申请人：选择申请人，选定后提交
		function dblClickAreaID()
		{
			JSU.dialog("application_apply.aspx", 420, 400, function(r) { if (r) F().submit(); });
		}
		// 会议室的预定情况
		function ShowRooms() { JSU.dialog("application_btnboardroom_frame.aspx", 600, 450, null); }
		function btnNo() { }
		function btnwang(n) { }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="application_btnboardroom" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOk" Text="确定" ImageUrl="~/images/yes.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="关闭" ImageUrl="~/images/close.png"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table width="100%">
				<tr><td><asp:Label id="Label1" runat="server">申请单号</asp:Label></td><td><asp:TextBox id="txtNo" runat="server" ReadOnly="True" Width="100px"></asp:TextBox></td><td><asp:Label id="Label2" runat="server">填报人</asp:Label></td><td><asp:TextBox id="txtWrite" runat="server" ReadOnly="True" Width="100px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">申请人</asp:Label></td><td><asp:TextBox id="txtApply" runat="server" AutoPostBack="True" Width="100px"></asp:TextBox></td><td><asp:Label id="Label4" runat="server">申请部门</asp:Label></td><td><asp:TextBox id="txtBranch" runat="server" ReadOnly="True" Width="100px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label6" runat="server">起始时间</asp:Label></td><td><asp:TextBox id="txtStartTime" runat="server" Width="100px"></asp:TextBox></td><td><asp:Label id="Label7" runat="server">结束时间</asp:Label></td><td><asp:TextBox id="txtEndTime" runat="server" Width="100px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label8" runat="server">会议室</asp:Label></td><td colspan="3"><asp:ListBox id="Meeting" runat="server" SelectionMode="Multiple" Rows="4" Width="200px"></asp:ListBox> <a href="javascript:ShowRooms()">预定情况</a></td></tr>
				<tr><td><asp:Label id="Label5" runat="server">申请事由</asp:Label></td><td colspan="3"><asp:TextBox id="txtResult" runat="server" TextMode="MultiLine" Rows="2" Width="280px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label9" runat="server">备注</asp:Label></td><td colspan="3"><asp:TextBox id="Remark" runat="server" Width="280px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label10" runat="server"></asp:Label></td><td><asp:Label id="Label11" runat="server"></asp:Label></td><td><asp:Label id="Label12" runat="server"></asp:Label></td><td><asp:Label id="Label13" runat="server"></asp:Label><asp:Label id="wang2" runat="server"></asp:Label></td></tr>
			</table>
			<asp:TextBox id="txtNumber" runat="server" style="DISPLAY:none"></asp:TextBox>
			<asp:TextBox id="txtbtnEdit" runat="server" style="DISPLAY:none"></asp:TextBox>
		</form>
	</body>
</HTML>
