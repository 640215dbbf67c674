<%@ Page language="c#" Codebehind="input02.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpSource.input02" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>预测销售录入</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击预测单号：提交后由服务器打开预测单号范围选择
		function txtPreNoDblClick()
		{
			document.getElementById("HiddenEvent").value = "txtPreNo_dblclicked";
			document.forms["input02"].submit();
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="input02" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 6px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server" CssClass="MustFillItem">预测单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtPreNo" runat="server" Width="120px" MaxLength="9" ondblclick="txtPreNoDblClick()"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<INPUT id="HiddenValue" type="hidden" name="HiddenValue" runat="server">
			<INPUT id="HiddenEvent" type="hidden" name="HiddenEvent" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
