<%@ Page language="c#" Codebehind="input0301.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpSource.input0301" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>预测单号范围</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击起止预测单号：提交后由服务器打开预测销售单号选择
		function txtClick()
		{
			document.getElementById("Hidden1").value = "clickedStart";
			document.forms[0].submit();
		}
		function txtClick1()
		{
			document.getElementById("Hidden1").value = "clickedEnd";
			document.forms[0].submit();
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="input0301" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">起始预测单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtIDStart" runat="server" Width="120px" title="双击选择预测单号"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server">结束预测单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtIDEnd" runat="server" Width="120px" title="双击选择预测单号"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<INPUT id="Hidden1" type="hidden" name="Hidden1" runat="server">
		</form>
	</body>
</HTML>
