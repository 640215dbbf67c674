<%@ Page language="c#" Codebehind="printplan01.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsCount.printplan01" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印计划</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 双击起始或结束框：记下是哪一个，提交本页，由服务器打开选择对话框
			function startclick()
			{
				document.getElementById("Hidden1").value="startclicked";
				document.forms["printplan01"].submit();
			}
			function endclick()
			{
				document.getElementById("Hidden1").value="endclicked";
				document.forms["printplan01"].submit();
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="GridLayout" style="FONT-SIZE: 9pt">
		<form id="printplan01" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnConfirm" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:Label id="Label3" runat="server" style="Z-INDEX: 100; LEFT: 24px; POSITION: absolute; TOP: 36px">打印范围:</asp:Label>
			<asp:RadioButtonList id="RadioButtonList1" runat="server" AutoPostBack="True" RepeatDirection="Horizontal" style="Z-INDEX: 101; LEFT: 24px; POSITION: absolute; TOP: 50px">
				<asp:ListItem Value="销售订单" Selected="True">销售订单</asp:ListItem>
				<asp:ListItem Value="料品">料品</asp:ListItem>
			</asp:RadioButtonList>
			<asp:Label id="Label4" runat="server" style="Z-INDEX: 102; LEFT: 24px; POSITION: absolute; TOP: 85px">计划类型:</asp:Label>
			<asp:DropDownList id="DropDownList1" runat="server" style="Z-INDEX: 103; LEFT: 100px; POSITION: absolute; TOP: 82px">
				<asp:ListItem Value="全部" Selected="True">全部</asp:ListItem>
				<asp:ListItem Value="自制件">自制件</asp:ListItem>
				<asp:ListItem Value="委外件">委外件</asp:ListItem>
				<asp:ListItem Value="采购件">采购件</asp:ListItem>
			</asp:DropDownList>
			<asp:Label id="Label1" runat="server" style="Z-INDEX: 104; LEFT: 24px; POSITION: absolute; TOP: 121px">起始  销售订单号码:</asp:Label>
			<asp:TextBox id="txtStart" runat="server" style="Z-INDEX: 106; LEFT: 170px; POSITION: absolute; TOP: 118px"></asp:TextBox>
			<asp:Label id="Label2" runat="server" style="Z-INDEX: 105; LEFT: 24px; POSITION: absolute; TOP: 155px">结束  销售订单号码:</asp:Label>
			<asp:TextBox id="txtEnd" runat="server" style="Z-INDEX: 107; LEFT: 170px; POSITION: absolute; TOP: 152px"></asp:TextBox>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
		</form>
	</body>
</HTML>
