<%@ Page language="c#" Codebehind="editworking_m.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Working.editworking_m" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>任务关系维护</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击生产订单号：打开任务工序选择对话框
		function OnDbClick(id)
		{
			document.forms["editworking_m"].action = "editworking_m.aspx?db=true&txtdb=" + id;
			document.forms["editworking_m"].submit();
		}
		// 输入行号后：检查订单并查询任务关系
		function OnBlur()
		{
			document.forms["editworking_m"].action = "editworking_m.aspx?bl=true";
			document.forms["editworking_m"].submit();
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="editworking_m" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server" CssClass="MustFillItem">生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox1" runat="server" Width="110px" title="请双击选择生产订单" ondblclick="OnDbClick('TextBox1')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server" CssClass="MustFillItem">行号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox2" runat="server" Width="50px" onchange="OnBlur()"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
