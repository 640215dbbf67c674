<%@ Page language="c#" Codebehind="application_maintain.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.application_maintain" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>车辆维修申请</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		function F() { return document.forms["application_maintain"]; }
		// 工具条：确定提交申请；关闭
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
				f.action = "application_maintain.aspx?Event=btnOk";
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
		function ShowRooms() { JSU.dialog("application_maintain_frame.aspx", 600, 450, null); }
		// 附件先只开第一个，增加附件时再开下一个（服务器端禁用的文件框在 Mono 上回发时取不到文件）；
		// 提交时（也包括选择流程后的提交）全部打开，禁用的文件框不回发，页面要读到它们
		window.addEventListener("load", function() { var f = F(), s = f.submit, n = parseInt(f.elements["txtNumber"].value || "1"); for (var i = n + 1; i <= 3; i++) { var x = document.getElementById("File" + i); if (x) x.disabled = true; }
			f.submit = function() { for (var i = 1; i <= 3; i++) { var x = document.getElementById("File" + i); if (x) x.disabled = false; } s.call(f); }; });
		function btnNo() { }
		function btnwang(n) { }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="application_maintain" method="post" runat="server" enctype="multipart/form-data">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOk" Text="确定" ImageUrl="~/images/yes.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="关闭" ImageUrl="~/images/close.png"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table width="100%">
				<tr><td><asp:Label id="Label1" runat="server">申请单号</asp:Label></td><td><asp:TextBox id="txtNo" runat="server" ReadOnly="True" Width="100px"></asp:TextBox></td><td><asp:Label id="Label2" runat="server">填报人</asp:Label></td><td><asp:TextBox id="txtWrite" runat="server" ReadOnly="True" Width="100px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">申请人</asp:Label></td><td><asp:TextBox id="txtApply" runat="server" AutoPostBack="True" Width="100px"></asp:TextBox></td><td><asp:Label id="Label4" runat="server">申请部门</asp:Label></td><td><asp:TextBox id="txtBranch" runat="server" ReadOnly="True" Width="100px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label13" runat="server">车辆</asp:Label></td><td><asp:DropDownList id="DropDownList1" runat="server"></asp:DropDownList></td><td><asp:Label id="Label14" runat="server">报修日期</asp:Label></td><td><asp:TextBox id="txtReportDate" runat="server" Width="100px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label5" runat="server">维修原因</asp:Label></td><td colspan="3"><asp:TextBox id="txtResult" runat="server" TextMode="MultiLine" Rows="2" Width="280px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label6" runat="server">维修项目</asp:Label></td><td colspan="3"><asp:TextBox id="txtRepair" runat="server" Width="280px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label15" runat="server">维修费用</asp:Label></td><td><asp:TextBox id="txtRepairMoney" runat="server" Width="100px"></asp:TextBox></td><td><asp:Label id="Label17" runat="server"></asp:Label></td><td></td></tr>
				<tr><td><asp:Label id="Label7" runat="server">鉴定人</asp:Label></td><td><asp:TextBox id="txtAppriasal" runat="server" Width="100px"></asp:TextBox></td><td><asp:Label id="Label8" runat="server">鉴定日期</asp:Label></td><td><asp:TextBox id="txtAppraisalDate" runat="server" Width="100px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label9" runat="server">鉴定意见</asp:Label></td><td colspan="3"><asp:TextBox id="txtAppraisalNotion" runat="server" Width="280px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label10" runat="server">审核人</asp:Label></td><td><asp:TextBox id="txtInfer" runat="server" Width="100px"></asp:TextBox></td><td><asp:Label id="Label11" runat="server">审核日期</asp:Label></td><td><asp:TextBox id="txtInferDate" runat="server" Width="100px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label12" runat="server">审核意见</asp:Label></td><td colspan="3"><asp:TextBox id="txtInferNotion" runat="server" Width="280px"></asp:TextBox></td></tr>
				<tr id="rowAttach1"><td><asp:Label id="FuJian1" runat="server">附件1</asp:Label><asp:Label id="B_wang1" runat="server"></asp:Label></td><td><INPUT id="File1" type="file" runat="server" style="WIDTH:160px"></td><td><asp:Label id="wang1" runat="server">说明</asp:Label></td><td><asp:TextBox id="txtAnnex1" runat="server" Width="100px"></asp:TextBox></td></tr>
				<tr id="rowAttach2"><td><asp:Label id="FuJian2" runat="server">附件2</asp:Label><asp:Label id="B_wang2" runat="server"></asp:Label></td><td><INPUT id="File2" type="file" runat="server" style="WIDTH:160px"></td><td><asp:Label id="wang2" runat="server">说明</asp:Label></td><td><asp:TextBox id="txtAnnex2" runat="server" Width="100px"></asp:TextBox></td></tr>
				<tr id="rowAttach3"><td><asp:Label id="FuJian3" runat="server">附件3</asp:Label><asp:Label id="B_wang3" runat="server"></asp:Label></td><td><INPUT id="File3" type="file" runat="server" style="WIDTH:160px"></td><td><asp:Label id="wang3" runat="server">说明</asp:Label></td><td><asp:TextBox id="txtAnnex3" runat="server" Width="100px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label19" runat="server"></asp:Label></td><td><asp:Label id="Label20" runat="server"></asp:Label></td><td><asp:Label id="FuJian33" runat="server"></asp:Label></td><td></td></tr>
			</table>
			<asp:TextBox id="txtNumber" runat="server" style="DISPLAY:none"></asp:TextBox>
			<asp:TextBox id="txtbtnEdit" runat="server" style="DISPLAY:none"></asp:TextBox>
		</form>
	</body>
</HTML>
