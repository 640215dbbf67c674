<%@ Page language="c#" Codebehind="money_mainB.cs" AutoEventWireup="false" Inherits="brametra.inventory.Query.money_mainB" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>金额查询</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="money_mainB" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="3" cellPadding="0" border="0" style="MARGIN: 6px">
				<TR><TD noWrap>采购入库金额：</TD><TD><asp:TextBox id="TextBox1" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD><TD noWrap>采购退货金额：</TD><TD><asp:TextBox id="TextBox2" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD><TD noWrap>生产领料金额：</TD><TD><asp:TextBox id="TextBox3" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD><TD noWrap>生产退料金额：</TD><TD><asp:TextBox id="TextBox4" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD></TR>
				<TR><TD noWrap>销售出库金额：</TD><TD><asp:TextBox id="TextBox5" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD><TD noWrap>销售退回金额：</TD><TD><asp:TextBox id="TextBox6" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD><TD noWrap>其他出库金额：</TD><TD><asp:TextBox id="TextBox7" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD><TD noWrap>库存调整金额：</TD><TD><asp:TextBox id="TextBox8" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD></TR>
				<TR><TD noWrap>生产入库金额：</TD><TD><asp:TextBox id="TextBox9" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD><TD noWrap>生产退库金额：</TD><TD><asp:TextBox id="TextBox10" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD><TD noWrap>调拨入库金额：</TD><TD><asp:TextBox id="TextBox11" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD><TD noWrap>调拨出库金额：</TD><TD><asp:TextBox id="TextBox12" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
