<%@ Page language="c#" Codebehind="rolemaking_m.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Query.rolemaking_m" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>工序在制查询</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击工序代号：打开工序选择对话框
		function OnDbClick(id)
		{
			document.forms["rolemaking_m"].action = "rolemaking_m.aspx?db=true&txtdb=" + id;
			document.forms["rolemaking_m"].submit();
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="rolemaking_m" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server" CssClass="MustFillItem">工序代号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox1" runat="server" Width="110px" title="请双击选择工序" ondblclick="OnDbClick('TextBox1')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server">工序名称：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox2" runat="server" Width="150px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
