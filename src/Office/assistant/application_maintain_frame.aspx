<%@ Page language="c#" Codebehind="application_maintain_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.application_maintain_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>选择审批流程</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 确定：记下选中的审批流程（流程序号,入口序号）并提交；取消：关闭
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
			var f = document.forms["application_maintain_frame"];
			var id = TbEvent().srcNode.id;
			if (id == "btnExit") { window.close(); return false; }
			var r = document.getElementsByName("B_wang"), v = "";
			for (var i = 0; i < r.length; i++) if (r[i].checked) v = r[i].value;
			if (v == "") { alert("请选择一个审批流程！"); return false; }
			f.elements["TextBox1"].value = v;
			f.action = "application_maintain_frame.aspx?Event=btnOk";
			f.submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="application_maintain_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOk" Text="确定" ImageUrl="~/images/yes.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="取消" ImageUrl="~/images/close.png"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<div id="DIV1" runat="server" style="FONT-SIZE:9pt"></div>
			<asp:TextBox id="TextBox1" runat="server" style="DISPLAY:none"></asp:TextBox>
		</form>
	</body>
</HTML>
