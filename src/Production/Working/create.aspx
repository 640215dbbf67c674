<%@ Page language="c#" Codebehind="create.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Working.create" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>生产订单下达</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击文本框：记下是哪一个文本框，提交后由服务器打开选择对话框
		function myclick(n)
		{
			document.getElementById("Hidden1").value = "clicked" + n;
			document.forms["create"].submit();
		}
		function myclick1() { myclick(1); }
		function myclick2() { myclick(2); }
		function myclick3() { myclick(3); }
		function myclick4() { myclick(4); }
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="create" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOk" Text="确定" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label6" runat="server">下达方式：</asp:Label></TD>
					<TD colSpan="3">
						<asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal">
							<asp:ListItem Value="1" Selected="True">下达未下达的订单</asp:ListItem>
							<asp:ListItem Value="2">重新下达（覆盖未开工的任务）</asp:ListItem>
						</asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server">起始生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox1" runat="server" Width="110px" title="请双击选择生产订单"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label7" runat="server">起始行号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox5" runat="server" Width="50px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server" CssClass="MustFillItem">结束生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox2" runat="server" Width="110px" title="请双击选择生产订单"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label8" runat="server" CssClass="MustFillItem">结束行号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox6" runat="server" Width="50px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label4" runat="server">开工日期从：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox3" runat="server" Width="110px" title="请双击选择日期"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label5" runat="server" CssClass="MustFillItem">至：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox4" runat="server" Width="110px" title="请双击选择日期"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<INPUT id="Hidden1" type="hidden" name="Hidden1" runat="server">
			<INPUT id="Hidden2" type="hidden" name="Hidden2" runat="server">
		</form>
	</body>
</HTML>
