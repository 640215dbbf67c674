<%@ Page language="c#" Codebehind="editrole_main_T.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Working.editrole_main_T" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>车间任务维护</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击生产订单号：打开生产订单选择对话框（只在增加时可编辑）
		function OnDbClick(id)
		{
			if (document.getElementById(id).readOnly)
				return;
			document.forms["editrole_main_T"].action = "editrole_main_T.aspx?db=true&txtdb=" + id;
			document.forms["editrole_main_T"].submit();
		}
		// 修改生产订单号后：带出物料编号和生产数量
		function OnBlur(id)
		{
			document.forms["editrole_main_T"].action = "editrole_main_T.aspx?bl=true&txtbl=" + id;
			document.forms["editrole_main_T"].submit();
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="editrole_main_T" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server" CssClass="MustFillItem">生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox1" runat="server" Width="110px" title="请双击选择生产订单" ondblclick="OnDbClick('TextBox1')" onchange="OnBlur('TextBox1')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server" CssClass="MustFillItem">行号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox2" runat="server" Width="50px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server">物料编号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox3" runat="server" Width="110px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server">生产数量：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox4" runat="server" Width="80px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
