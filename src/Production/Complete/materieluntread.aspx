<%@ Page language="c#" Codebehind="materieluntread.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Complete.materieluntread" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>退料(生产)</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击单据号码或日期：提交本页，由服务器打开选择对话框
		function OnDbClick(id)
		{
			document.forms["materieluntread"].action = "materieluntread.aspx?db=true&txtdb=" + id;
			document.forms["materieluntread"].submit();
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="materieluntread" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOk" Text="确定" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="6" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label6" runat="server">单据类型：</asp:Label></TD>
					<TD colSpan="3"><asp:RadioButtonList id="RadioButtonList1" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
						<asp:ListItem Value="8101" Selected="True">工序领料</asp:ListItem>
						<asp:ListItem Value="8102">工序退料</asp:ListItem>
					</asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">起始单据号码：</asp:Label></TD>
					<TD><asp:TextBox id="bgProduceID" runat="server" Width="110px" title="双击选择单据" ondblclick="OnDbClick('bgProduceID')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server" CssClass="MustFillItem">结束单据号码：</asp:Label></TD>
					<TD><asp:TextBox id="endProduceID" runat="server" Width="110px" title="双击选择单据" ondblclick="OnDbClick('endProduceID')"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server">起始单据日期：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox3" runat="server" Width="110px" title="双击选择日期" ondblclick="OnDbClick('TextBox3')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server" CssClass="MustFillItem">结束单据日期：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox4" runat="server" Width="110px" AutoPostBack="True" title="双击选择日期" ondblclick="OnDbClick('TextBox4')"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD colSpan="4"><asp:Label id="Label5" runat="server" ForeColor="Gray">确认范围内未结案的工序领料或工序退料单据</asp:Label></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
