<%@ Page language="c#" Codebehind="printno_main1.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Order.printno_main1" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>printno_main1</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击：置标志后提交，由服务器打开选择窗口（日期、销售订单、客户）
		function dblBeginDate() { document.all.Dbl_BeginDate.value = "true"; document.forms["printno_main"].submit(); }
		function dblBeginID() { document.all.Dbl_BeginID.value = "true"; document.forms["printno_main"].submit(); }
		function dblEndDate() { document.all.Dbl_EndDate.value = "true"; document.forms["printno_main"].submit(); }
		function dblEndID() { document.all.Dbl_EndID.value = "true"; document.forms["printno_main"].submit(); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="printno_main" method="post" runat="server">
			<input type="hidden" name="Dbl_BeginDate" value="false"> <input type="hidden" name="Dbl_BeginID" value="false"> <input type="hidden" name="Dbl_EndDate" value="false"> <input type="hidden" name="Dbl_EndID" value="false">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE cellSpacing="2" cellPadding="2" border="0" style="FONT-SIZE: 9pt">
				<TR><TD noWrap align="right">起始销售订单日期</TD><TD><asp:TextBox id="txtBeginDate" runat="server" ondblclick="dblBeginDate()"></asp:TextBox></TD><TD noWrap align="right">结束销售订单日期</TD><TD><asp:TextBox id="txtEndDate" runat="server" ondblclick="dblEndDate()"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right">起始销售订单号</TD><TD><asp:TextBox id="txtBeginID" runat="server" ondblclick="dblBeginID()"></asp:TextBox></TD><TD noWrap align="right">结束销售订单号</TD><TD><asp:TextBox id="txtEndID" runat="server" ondblclick="dblEndID()"></asp:TextBox></TD></TR>
			</TABLE>
			<div style="DISPLAY: none"><asp:Label id="Label1" runat="server"></asp:Label><asp:Label id="Label2" runat="server"></asp:Label><asp:Label id="Label3" runat="server"></asp:Label><asp:Label id="Label4" runat="server"></asp:Label></div>
		</form>
	</body>
</HTML>
