<%@ Page language="c#" Codebehind="createorder_main1.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Order.createorder_main1" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>采购订单</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="reworkonorder_main1" method="post" runat="server">
			<B>采购订单</B>
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR>
					<TD noWrap>前缀：</TD>
					<TD><asp:TextBox id="txtPrePrefix" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap>采购订单号：</TD>
					<TD><asp:TextBox id="txtOrderNum" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap>输入日期：</TD>
					<TD><asp:TextBox id="txtInputDate" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap>采购类型：</TD>
					<TD><asp:TextBox id="txtType" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap>供应商：</TD>
					<TD><asp:TextBox id="txtProvider" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap>收料仓库：</TD>
					<TD><asp:TextBox id="txtStorehouse" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap>货币名称：</TD>
					<TD><asp:TextBox id="txtMoney" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap>税率：</TD>
					<TD><asp:TextBox id="txtCess" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
