<%@ Page language="c#" Codebehind="bus_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.bus_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>用车申请</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		function F() { return document.forms["bus_frame"]; }
		// 工具条：确定提交申请；增加/减少附件行；关闭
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
			var id = TbEvent().srcNode.id, f = F(), n = parseInt(f.elements["txtNumber"].value || "1");
			if (id == "btnOk")
			{
				for (var i = 1; i <= 3; i++) { var x = document.getElementById("File" + i); if (x) x.disabled = false; }
				f.action = "bus_frame.aspx?Event=btnOk";
				f.submit();
			}
			else if (id == "btnAdd" && n < 3)
			{
				n++; f.elements["txtNumber"].value = n;
				var x = document.getElementById("File" + n); if (x) x.disabled = false;
			}
			else if (id == "btnDelete" && n > 1)
			{
				var x = document.getElementById("File" + n); if (x) { x.value = ""; x.disabled = true; }
				n--; f.elements["txtNumber"].value = n;
			}
			else if (id == "btnExit")
				window.close();
			return false;
		}
		// 起始时间离开时：检查是否为日期时间
		function MyOnKeyDown()
		{
			var t = F().elements["txtStartTime"];
			if (t.value != "" && isNaN(Date.parse(t.value.replace(/-/g, "/"))))
				alert("起始时间格式不正确！");
		}
		// 双击申请人：选择申请人，选定后提交
		function dblClickAreaID()
		{
			JSU.dialog("application_apply.aspx", 420, 400, function(r) { if (r) F().submit(); });
		}
		// 查看时：没有附件，不显示附件行
		// 附件先只开第一个，增加附件时再开下一个（服务器端禁用的文件框在 Mono 上回发时取不到文件）；
		// 提交时（也包括选择流程后的提交）全部打开，禁用的文件框不回发，页面要读到它们
		window.addEventListener("load", function() { var f = F(), s = f.submit, n = parseInt(f.elements["txtNumber"].value || "1"); for (var i = n + 1; i <= 3; i++) { var x = document.getElementById("File" + i); if (x) x.disabled = true; }
			f.submit = function() { for (var i = 1; i <= 3; i++) { var x = document.getElementById("File" + i); if (x) x.disabled = false; } s.call(f); }; });
		function btnNo()
		{
			for (var i = 2; i <= 3; i++) { var r = document.getElementById("rowAttach" + i); if (r) r.style.display = "none"; }
		}
		// 查看时：只显示已有的 n 个附件
		function btnwang(n)
		{
			for (var i = n + 1; i <= 3; i++) { var r = document.getElementById("rowAttach" + i); if (r) r.style.display = "none"; }
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="bus_frame" method="post" runat="server" enctype="multipart/form-data">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOk" Text="确定" ImageUrl="~/images/yes.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnAdd" Text="增加附件" ImageUrl="~/images/add.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnDelete" Text="减少附件" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="关闭" ImageUrl="~/images/close.png"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table width="100%">
				<tr><td><asp:Label id="Label1" runat="server">申请单号</asp:Label></td><td><asp:TextBox id="txtNo" runat="server" ReadOnly="True" Width="100px"></asp:TextBox></td><td><asp:Label id="Label2" runat="server">填报人</asp:Label></td><td><asp:TextBox id="txtWrite" runat="server" ReadOnly="True" Width="100px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">申请人</asp:Label></td><td><asp:TextBox id="txtApply" runat="server" AutoPostBack="True" Width="100px"></asp:TextBox></td><td><asp:Label id="Label4" runat="server">申请部门</asp:Label></td><td><asp:TextBox id="txtBranch" runat="server" ReadOnly="True" Width="100px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label5" runat="server">乘车人数</asp:Label></td><td><asp:TextBox id="txtRide" runat="server" Width="100px"></asp:TextBox></td><td><asp:Label id="Label10" runat="server">是否住宿</asp:Label></td><td><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="Y">是</asp:ListItem><asp:ListItem Value="N" Selected="True">否</asp:ListItem></asp:RadioButtonList></td></tr>
				<tr><td><asp:Label id="Label6" runat="server">起始时间</asp:Label></td><td><asp:TextBox id="txtStartTime" runat="server" Width="100px"></asp:TextBox></td><td><asp:Label id="Label7" runat="server">截止时间</asp:Label></td><td><asp:TextBox id="txtEndTime" runat="server" Width="100px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label8" runat="server">用车路径</asp:Label></td><td colspan="3"><asp:TextBox id="txtPath" runat="server" Width="280px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label11" runat="server">申请事由</asp:Label></td><td colspan="3"><asp:TextBox id="txtResult" runat="server" TextMode="MultiLine" Rows="3" Width="280px"></asp:TextBox></td></tr>
				<tr id="rowAttach1"><td><asp:Label id="Fujian1" runat="server">附件1</asp:Label><asp:Label id="B_wang1" runat="server"></asp:Label></td><td><INPUT id="File1" type="file" runat="server" style="WIDTH:200px"></td><td><asp:Label id="wang1" runat="server">说明</asp:Label></td><td><asp:TextBox id="TextBox1" runat="server" Width="100px"></asp:TextBox></td></tr>
				<tr id="rowAttach2"><td><asp:Label id="Fujian2" runat="server">附件2</asp:Label><asp:Label id="B_wang2" runat="server"></asp:Label></td><td><INPUT id="File2" type="file" runat="server" style="WIDTH:200px"></td><td><asp:Label id="wang2" runat="server">说明</asp:Label></td><td><asp:TextBox id="TextBox2" runat="server" Width="100px"></asp:TextBox></td></tr>
				<tr id="rowAttach3"><td><asp:Label id="Fujian3" runat="server">附件3</asp:Label><asp:Label id="B_wang3" runat="server"></asp:Label></td><td><INPUT id="File3" type="file" runat="server" style="WIDTH:200px"></td><td><asp:Label id="wang3" runat="server">说明</asp:Label></td><td><asp:TextBox id="TextBox3" runat="server" Width="100px"></asp:TextBox></td></tr>
			</table>
			<asp:TextBox id="txtNumber" runat="server" style="DISPLAY:none"></asp:TextBox>
			<asp:TextBox id="txtbtnEdit" runat="server" style="DISPLAY:none"></asp:TextBox>
		</form>
	</body>
</HTML>
