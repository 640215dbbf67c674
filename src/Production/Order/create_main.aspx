<%@ Page language="c#" Codebehind="create_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Order.create_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>生产订单录入</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="create_main" method="post" runat="server">
			<B>生产订单</B>
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR>
					<TD noWrap>生产订单号：</TD>
					<TD><asp:TextBox id="txtno" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap>行号：</TD>
					<TD><asp:TextBox id="txtseq" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap>物料编号：</TD>
					<TD><asp:TextBox id="txtpart" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap>物料名称：</TD>
					<TD><asp:TextBox id="txtpartName" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap>生产数量：</TD>
					<TD><asp:TextBox id="txtqty" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap>生产部门：</TD>
					<TD><asp:TextBox id="txtvendor" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap>开工日期：</TD>
					<TD><asp:TextBox id="txtreldate" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap>完工日期：</TD>
					<TD><asp:TextBox id="txtduedate" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap>领料仓库：</TD>
					<TD><asp:TextBox id="txtalcloc" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap>预入仓库：</TD>
					<TD><asp:TextBox id="txtprloc" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap>销售订单号：</TD>
					<TD><asp:TextBox id="txtSaleno" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap>销售订单行号：</TD>
					<TD><asp:TextBox id="txtSaleseq" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
