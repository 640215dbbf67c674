<%@ Page language="c#" Codebehind="query0401.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpSource.query0401" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>预测销售查询条件</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击起止文本框：提交后由服务器按所选字段打开选择对话框
		function DblClickStart()
		{
			document.getElementById("Hidden1").value = "Start";
			document.forms["query0401"].submit();
		}
		function DblClickEnd()
		{
			document.getElementById("Hidden1").value = "End";
			document.forms["query0401"].submit();
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="query0401" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOk" Text="确定" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">查询字段：</asp:Label></TD>
					<TD colSpan="2">
						<asp:RadioButtonList id="RadioButtonList1" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
							<asp:ListItem Value="预测单号" Selected="True">预测单号</asp:ListItem>
							<asp:ListItem Value="完工日期">完工日期</asp:ListItem>
							<asp:ListItem Value="物料编号">物料编号</asp:ListItem>
						</asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server">起始</asp:Label></TD>
					<TD noWrap><asp:Label id="lblS" runat="server"></asp:Label></TD>
					<TD><asp:TextBox id="txtStart" runat="server" Width="140px" title="双击选择"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server">结束</asp:Label></TD>
					<TD noWrap><asp:Label id="lblE" runat="server"></asp:Label></TD>
					<TD><asp:TextBox id="txtEnd" runat="server" Width="140px" title="双击选择"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD colSpan="3"><asp:Label id="Label4" runat="server">双击文本框可以选择；结束为空时只查起始一项。</asp:Label></TD>
				</TR>
			</TABLE>
			<INPUT id="Hidden1" type="hidden" name="Hidden1" runat="server">
		</form>
	</body>
</HTML>
