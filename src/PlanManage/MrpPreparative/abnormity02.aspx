<%@ Page language="c#" Codebehind="abnormity02.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpPreparative.abnormity02" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>异常库存检查</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击物料编号：提交后由服务器打开物料选择
		function txtdblclick()
		{
			document.getElementById("Hidden1").value = "click";
			document.forms["abnormity02"].submit();
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="abnormity02" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 6px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">起始物料编号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox1" runat="server" Width="140px" title="双击选择物料"></asp:TextBox></TD>
					<TD noWrap><asp:CheckBox id="chkPrlo" runat="server" Text="只查MRP仓库" AutoPostBack="True"></asp:CheckBox></TD>
				</TR>
			</TABLE>
			<INPUT id="Hidden1" type="hidden" name="Hidden1" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
