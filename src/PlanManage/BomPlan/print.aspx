<%@ Page language="c#" Codebehind="print.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.BomPlan.print01" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印供需计划</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击起止文本框：提交后由服务器按所选字段打开物料选择或预测单号选择
		function txtDblClick1()
		{
			document.getElementById("Hidden1").value = "startClick";
			document.forms["print01"].submit();
		}
		function txtDblClick2()
		{
			document.getElementById("Hidden1").value = "endClick";
			document.forms["print01"].submit();
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="print01" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">打印范围：</asp:Label></TD>
					<TD colSpan="2">
						<asp:RadioButtonList id="RadioButtonList1" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
							<asp:ListItem Value="物料编号" Selected="True">物料编号</asp:ListItem>
							<asp:ListItem Value="预测单号">预测单号</asp:ListItem>
						</asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server">起始</asp:Label></TD>
					<TD noWrap><asp:Label id="lblStart" runat="server"></asp:Label></TD>
					<TD><asp:TextBox id="txtStart" runat="server" Width="140px" title="双击选择"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server">结束</asp:Label></TD>
					<TD noWrap><asp:Label id="lblEnd" runat="server"></asp:Label></TD>
					<TD><asp:TextBox id="txtEnd" runat="server" Width="140px" title="双击选择"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<INPUT id="Hidden1" type="hidden" name="Hidden1" runat="server">
		</form>
	</body>
</HTML>
