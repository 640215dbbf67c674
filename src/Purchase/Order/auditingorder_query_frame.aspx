<%@ Page language="c#" Codebehind="auditingorder_query_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Order.auditingorder_query_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>采购订单查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击单号框：记下是起始还是结束单号，回发后由服务器打开采购订单选择对话框
		function DataGridPro_OnDblClick(kind)
		{
			var f = document.forms["auditingorder_query_frame"];
			f.HiddenCommon.value = kind;
			f.submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="auditingorder_query_frame" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">起始单号</asp:Label></TD>
					<TD><asp:TextBox id="txtOrdernumFrom" runat="server" Width="120px" title="双击选择采购订单"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server">结束单号</asp:Label></TD>
					<TD><asp:TextBox id="txtOrdernumTo" runat="server" Width="120px" AutoPostBack="True" title="双击选择采购订单"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD colSpan="2"><asp:CheckBox id="CheckBox1" runat="server" Text="查询结果全部勾选审核"></asp:CheckBox>
						<asp:Label id="Label8" runat="server"></asp:Label></TD>
				</TR>
				<TR>
					<TD colSpan="2" align="center"><asp:Button id="Button1" runat="server" Text="确定" Width="70px"></asp:Button>&nbsp;
						<asp:Button id="Button2" runat="server" Text="取消" Width="70px"></asp:Button></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
