<%@ Page language="c#" Codebehind="purchaseplan_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Query.purchaseplan_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印采购计划</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击选择：第一版没有把选中值放回 Session 的选择页，这里只选中框内文字，由用户输入
		function selectText() { var o = window.event ? window.event.srcElement : null; if (o && o.select) o.select(); }
		function SelectMaterial() { selectText(); }
		function SelectSalesOrderNum() { selectText(); }
		// 物料类别框得到焦点：转到旁边的下拉列表去选
		function queryselct() { var d = document.getElementById("DropDownList1"); if (d) d.focus(); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="purchaseplan_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">查询方式</asp:Label></TD>
					<TD colSpan="3">
						<asp:RadioButtonList id="RadioButtonList1" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
							<asp:ListItem Value="0" Selected="True">按销售订单</asp:ListItem>
							<asp:ListItem Value="1">按物料</asp:ListItem>
						</asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server">物料类别</asp:Label></TD>
					<TD><asp:TextBox id="txtQuerySelect" runat="server" Width="110px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label3" runat="server">选择</asp:Label></TD>
					<TD>
						<asp:DropDownList id="DropDownList1" runat="server" AutoPostBack="True" Width="110px">
							<asp:ListItem Value="0" Selected="True">全部</asp:ListItem>
							<asp:ListItem Value="1">自制件</asp:ListItem>
							<asp:ListItem Value="2">委外件</asp:ListItem>
							<asp:ListItem Value="3">采购件</asp:ListItem>
						</asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label4" runat="server" CssClass="MustFillItem">销售订单号从</asp:Label></TD>
					<TD><asp:TextBox id="txtSalesOrderNum1" runat="server" Width="110px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label5" runat="server">至</asp:Label></TD>
					<TD><asp:TextBox id="txtSalesOrderNum2" runat="server" Width="110px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label6" runat="server" CssClass="MustFillItem">物料编号从</asp:Label></TD>
					<TD><asp:TextBox id="txtMaterialNum1" runat="server" Width="110px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label7" runat="server">至</asp:Label></TD>
					<TD><asp:TextBox id="txtMaterialNum2" runat="server" Width="110px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
