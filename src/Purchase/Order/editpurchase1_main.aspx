<%@ Page language="c#" Codebehind="editpurchase1_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Order.editpurchase1_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>采购需求规划</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="editpurchase1_main" method="post" runat="server">
			<B>采购需求规划</B>
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR>
					<TD noWrap>物料编号：</TD>
					<TD><asp:TextBox id="txtMaterialNum" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap>未规划数量：</TD>
					<TD><asp:TextBox id="txtPlanQuantity" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap>前缀：</TD>
					<TD><asp:TextBox id="txtPrePrefix" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap>采购订单号：</TD>
					<TD><asp:TextBox id="txtOrderNum" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap>行号：</TD>
					<TD><asp:TextBox id="txtOrderRow" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap>预交日期：</TD>
					<TD><asp:TextBox id="txtAuditingDate" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap>供应商：</TD>
					<TD><asp:TextBox id="txtProvider" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap>货币名称：</TD>
					<TD><asp:TextBox id="txtCurrency" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap>采购数量：</TD>
					<TD><asp:TextBox id="txtStockQuantity" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
