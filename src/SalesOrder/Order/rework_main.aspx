<%@ Page language="c#" Codebehind="rework_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Order.rework_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>销售订单表头</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="rework_main" method="post" runat="server">
			<TABLE id="tblMain" cellSpacing="1" cellPadding="1" border="0" style="FONT-SIZE: 9pt">
				<TR><TD noWrap align="right">销售订单号</TD><TD><asp:TextBox id="txtSaleOrderID" runat="server" ReadOnly="True"></asp:TextBox></TD><TD noWrap align="right">输入日期</TD><TD><asp:TextBox id="txtInputDate" runat="server" ReadOnly="True"></asp:TextBox></TD><TD noWrap align="right">状态</TD><TD><asp:TextBox id="txtState" runat="server" ReadOnly="True"></asp:TextBox></TD><TD noWrap align="right">客户编号</TD><TD><asp:TextBox id="txtClientID" runat="server" ReadOnly="True"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right">客户单号</TD><TD><asp:TextBox id="txtClientDocNum" runat="server"></asp:TextBox></TD><TD noWrap align="right">预出日期</TD><TD><asp:TextBox id="txtPrepDate" runat="server"></asp:TextBox></TD><TD noWrap align="right">预出仓库</TD><TD><asp:TextBox id="txtDepot" runat="server" ReadOnly="True"></asp:TextBox></TD><TD noWrap align="right">税率</TD><TD><asp:TextBox id="txtCess" runat="server" ReadOnly="True"></asp:TextBox></TD></TR>
				<TR><TD noWrap align="right">折扣率</TD><TD><asp:TextBox id="txtAgio" runat="server" ReadOnly="True"></asp:TextBox></TD><TD noWrap align="right">允出上限</TD><TD><asp:TextBox id="txtUpperLimit" runat="server" ReadOnly="True"></asp:TextBox></TD><TD noWrap align="right">允出下限</TD><TD><asp:TextBox id="txtLowerLimit" runat="server" ReadOnly="True"></asp:TextBox></TD><TD noWrap align="right">备注</TD><TD><asp:TextBox id="txtRemark" runat="server"></asp:TextBox></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
