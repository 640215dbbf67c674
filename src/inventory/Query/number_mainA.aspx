<%@ Page language="c#" Codebehind="number_mainA.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Query.number_mainA" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>数量查询</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="number_mainA" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="3" cellPadding="0" border="0" style="MARGIN: 6px">
				<TR><TD noWrap>采购入库数量：</TD><TD><asp:TextBox id="TextBox1" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD><TD noWrap>采购退货数量：</TD><TD><asp:TextBox id="TextBox2" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD><TD noWrap>生产领料数量：</TD><TD><asp:TextBox id="TextBox3" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD><TD noWrap>生产退料数量：</TD><TD><asp:TextBox id="TextBox4" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD></TR>
				<TR><TD noWrap>销售出库数量：</TD><TD><asp:TextBox id="TextBox5" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD><TD noWrap>销售退回数量：</TD><TD><asp:TextBox id="TextBox6" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD><TD noWrap>其他出库数量：</TD><TD><asp:TextBox id="TextBox7" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD><TD noWrap>库存调整数量：</TD><TD><asp:TextBox id="TextBox8" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD></TR>
				<TR><TD noWrap>生产入库数量：</TD><TD><asp:TextBox id="TextBox9" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD><TD noWrap>生产退库数量：</TD><TD><asp:TextBox id="TextBox10" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD><TD noWrap>调拨入库数量：</TD><TD><asp:TextBox id="TextBox11" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD><TD noWrap>调拨出库数量：</TD><TD><asp:TextBox id="TextBox12" runat="server" Width="90px" ReadOnly="True"></asp:TextBox></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
