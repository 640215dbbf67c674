<%@ Page language="c#" Codebehind="editdate_m.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Working.editdate_m" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>工序日期修改</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击生产订单号：打开任务工序选择对话框
		function OnDbClick(id)
		{
			document.forms["editdate_m"].action = "editdate_m.aspx?db=true&txtdb=" + id;
			document.forms["editdate_m"].submit();
		}
		// 输入结束行号后：检查订单并查询
		function OnBlur()
		{
			document.forms["editdate_m"].action = "editdate_m.aspx?bl=true";
			document.forms["editdate_m"].submit();
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="editdate_m" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">起始生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox1" runat="server" Width="110px" title="请双击选择生产订单" ondblclick="OnDbClick('TextBox1')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label3" runat="server">起始行号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox3" runat="server" Width="50px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server" CssClass="MustFillItem">结束生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox2" runat="server" Width="110px" title="请双击选择生产订单" ondblclick="OnDbClick('TextBox2')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server" CssClass="MustFillItem">结束行号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox4" runat="server" Width="50px" onchange="OnBlur()"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<INPUT id="Hidden1" type="hidden" name="Hidden1" runat="server">
		</form>
	</body>
</HTML>
