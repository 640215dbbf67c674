<%@ Page language="c#" Codebehind="lock_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Query.lock_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>加锁管理查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击选择：第一版没有把选中值放回 Session 的选择页，这里只选中框内文字，由用户输入
		function selectText() { var o = window.event ? window.event.srcElement : null; if (o && o.select) o.select(); }
		function SelectMaterial() { selectText(); }
		function SelectSalesOrderNum() { selectText(); }
		function SelectOrderNum() { selectText(); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="lock_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server">查询方式</asp:Label></TD>
					<TD colSpan="3">
						<asp:RadioButtonList id="RadioButtonList1" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
							<asp:ListItem Value="0" Selected="True">按销售订单</asp:ListItem>
							<asp:ListItem Value="1">按物料</asp:ListItem>
							<asp:ListItem Value="2">按采购订单</asp:ListItem>
						</asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="lblSalesOrderNum1" runat="server" CssClass="MustFillItem">销售订单号从</asp:Label></TD>
					<TD><asp:TextBox id="txtSalesOrderNum1" runat="server" Width="110px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="lblSalesOrderNum2" runat="server">至</asp:Label></TD>
					<TD><asp:TextBox id="txtSalesOrderNum2" runat="server" Width="110px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="lblMaterialNum1" runat="server" CssClass="MustFillItem">物料编号从</asp:Label></TD>
					<TD><asp:TextBox id="txtMaterialNum1" runat="server" Width="110px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="lblMaterialNum2" runat="server">至</asp:Label></TD>
					<TD><asp:TextBox id="txtMaterialNum2" runat="server" Width="110px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="lblOrderNum1" runat="server" CssClass="MustFillItem">采购订单号从</asp:Label></TD>
					<TD><asp:TextBox id="txtOrderNum1" runat="server" Width="110px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="lblOrderNum2" runat="server">至</asp:Label></TD>
					<TD><asp:TextBox id="txtOrderNum2" runat="server" Width="110px"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<asp:Label id="Label8" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
