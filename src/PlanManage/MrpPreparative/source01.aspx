<%@ Page language="c#" Codebehind="source01.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpPreparative.source01" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>排程参数设置</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击冻结日期、截止日期：提交后由服务器打开日期选择
		function txtDblclick1()
		{
			document.getElementById("Hidden1").value = "Sdate";
			document.forms["source01"].submit();
		}
		function txtDblclick2()
		{
			document.getElementById("Hidden1").value = "Edate";
			document.forms["source01"].submit();
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="source01" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">业务说明：</asp:Label></TD>
					<TD colSpan="3"><asp:TextBox id="txtId" runat="server" Width="300px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server">需求来源：</asp:Label></TD>
					<TD colSpan="3">
						<asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal">
							<asp:ListItem Value="1">预测销售</asp:ListItem>
							<asp:ListItem Value="2">销售订单</asp:ListItem>
							<asp:ListItem Value="3">预测销售和销售订单</asp:ListItem>
						</asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server">最长提前期：</asp:Label></TD>
					<TD><asp:TextBox id="txtLead" runat="server" Width="80px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server">物料名称：</asp:Label></TD>
					<TD><asp:TextBox id="txtName" runat="server" Width="160px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label5" runat="server" CssClass="MustFillItem">冻结日期：</asp:Label></TD>
					<TD><asp:TextBox id="txtSdate" runat="server" Width="100px" AutoPostBack="True" title="双击选择日期"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label6" runat="server">冻结天数：</asp:Label></TD>
					<TD><asp:TextBox id="txtHorizon" runat="server" Width="60px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label7" runat="server" CssClass="MustFillItem">截止日期：</asp:Label></TD>
					<TD><asp:TextBox id="txtEdate" runat="server" Width="100px" AutoPostBack="True" title="双击选择日期"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label8" runat="server">截止天数：</asp:Label></TD>
					<TD><asp:TextBox id="txtCutdays" runat="server" Width="60px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label9" runat="server">上次冻结日期：</asp:Label></TD>
					<TD><asp:TextBox id="txtLSdate" runat="server" Width="100px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label10" runat="server">上次截止日期：</asp:Label></TD>
					<TD><asp:TextBox id="txtLEdate" runat="server" Width="100px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<INPUT id="Hidden1" type="hidden" name="Hidden1" runat="server">
		</form>
	</body>
</HTML>
