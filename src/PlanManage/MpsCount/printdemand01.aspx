<%@ Page language="c#" Codebehind="printdemand01.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsCount.printdemand01" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印需求</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 双击起始或结束框：记下是哪一个，提交本页，由服务器打开选择对话框
			function startclick()
			{
				document.getElementById("Hidden1").value="startclicked";
				document.forms["printdemand01"].submit();
			}
			function endclick()
			{
				document.getElementById("Hidden1").value="endclicked";
				document.forms["printdemand01"].submit();
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="GridLayout" style="FONT-SIZE: 9pt">
		<form id="printdemand01" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnConfirm" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:Label id="Label3" runat="server" style="Z-INDEX: 100; LEFT: 24px; POSITION: absolute; TOP: 36px">打印范围:</asp:Label>
			<asp:RadioButtonList id="rdlChoose" runat="server" AutoPostBack="True" RepeatDirection="Horizontal" style="Z-INDEX: 101; LEFT: 24px; POSITION: absolute; TOP: 56px">
				<asp:ListItem Value="销售订单号码" Selected="True">销售订单号码</asp:ListItem>
				<asp:ListItem Value="物料编号">物料编号</asp:ListItem>
				<asp:ListItem Value="完工日期">完工日期</asp:ListItem>
			</asp:RadioButtonList>
			<asp:Label id="lblStart" runat="server" style="Z-INDEX: 104; LEFT: 24px; POSITION: absolute; TOP: 121px">起始  销售订单号码</asp:Label>
			<asp:TextBox id="txtStart" runat="server" style="Z-INDEX: 106; LEFT: 170px; POSITION: absolute; TOP: 118px"></asp:TextBox>
			<asp:Label id="lblEnd" runat="server" style="Z-INDEX: 105; LEFT: 24px; POSITION: absolute; TOP: 155px">结束  销售订单号码</asp:Label>
			<asp:TextBox id="txtEnd" runat="server" style="Z-INDEX: 107; LEFT: 170px; POSITION: absolute; TOP: 152px"></asp:TextBox>
			<asp:Label id="Label1" runat="server" Visible="False"></asp:Label>
			<asp:Label id="Label2" runat="server" Visible="False"></asp:Label>
			<asp:TextBox id="TextBox1" runat="server" Visible="False"></asp:TextBox>
			<asp:TextBox id="TextBox2" runat="server" Visible="False"></asp:TextBox>
			<asp:RadioButtonList id="RadioButtonList1" runat="server" Visible="False"></asp:RadioButtonList>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
		</form>
	</body>
</HTML>
