<%@ Page language="c#" Codebehind="update_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Working.update_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>任务更新</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击生产订单号：打开生产订单选择对话框
		function OnDbClick(id)
		{
			document.forms["update_main"].action = "update_main.aspx?db=true&txtdb=" + id;
			document.forms["update_main"].submit();
		}
		// 修改生产订单号后：检查订单是否存在
		function OnBlur(id)
		{
			document.forms["update_main"].action = "update_main.aspx?bl=true&txtbl=" + id;
			document.forms["update_main"].submit();
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="update_main" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">更新方式：</asp:Label></TD>
					<TD colSpan="3">
						<asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal">
							<asp:ListItem Value="1" Selected="True">按已审订单更新任务数量、日期和用料</asp:ListItem>
						</asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server">起始生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtProduction1" runat="server" Width="110px" title="请双击选择生产订单" ondblclick="OnDbClick('txtProduction1')" onchange="OnBlur('txtProduction1')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label3" runat="server">起始行号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox3" runat="server" Width="50px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label4" runat="server" CssClass="MustFillItem">结束生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtProduction2" runat="server" Width="110px" title="请双击选择生产订单" ondblclick="OnDbClick('txtProduction2')" onchange="OnBlur('txtProduction2')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label5" runat="server" CssClass="MustFillItem">结束行号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox4" runat="server" Width="50px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
