<%@ Page language="c#" Codebehind="roleexception_main_T.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Complete.roleexception_main_T" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>工序异常</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击生产订单号：打开任务工序选择对话框（只在增加时可编辑）
		function OnDbClick(id)
		{
			if (document.getElementById(id).readOnly)
				return;
			document.forms["roleexception_main_T"].action = "roleexception_main_T.aspx?db=true&txtdb=" + id;
			document.forms["roleexception_main_T"].submit();
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="roleexception_main_T" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server" CssClass="MustFillItem">单据编号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox1" runat="server" Width="110px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server" CssClass="MustFillItem">单据日期：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox2" runat="server" Width="90px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server" CssClass="MustFillItem">生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox3" runat="server" Width="110px" title="请双击选择生产订单" ondblclick="OnDbClick('TextBox3')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server" CssClass="MustFillItem">行号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox4" runat="server" Width="90px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label5" runat="server">物料编号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox5" runat="server" Width="110px" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
