<%@ Page language="c#" Codebehind="confirm_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Petition.confirm_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>请购单确认</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="confirm_main" method="post" runat="server">
			<B>请购单确认</B>
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR>
					<TD noWrap>请购单号：</TD>
					<TD><asp:TextBox id="txtStockNum" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap>行号：</TD>
					<TD><asp:TextBox id="txtRow" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap>物料编号：</TD>
					<TD><asp:TextBox id="txtMaterialNum" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap>物料名称：</TD>
					<TD><asp:TextBox id="txtMaterialName" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap>请购数量：</TD>
					<TD><asp:TextBox id="txtQuantity" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap>需求日期：</TD>
					<TD><asp:TextBox id="txtNeedDate" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap>供应商：</TD>
					<TD><asp:TextBox id="txtManufacturerNum" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
