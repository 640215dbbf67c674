<%@ Page language="c#" Codebehind="detailed_production_order_dialog.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Order.detailed_production_order_dialog" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>生产订单明细</title>
		<base target="_self">
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body MS_POSITIONING="FlowLayout">
		<form id="detailed_production_order_dialog" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR>
					<TD noWrap>生产订单号：</TD>
					<TD><asp:Label id="lblno" runat="server"></asp:Label></TD>
					<TD noWrap>行号：</TD>
					<TD><asp:Label id="lblseq" runat="server"></asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap>物料编号：</TD>
					<TD><asp:Label id="lblpart" runat="server"></asp:Label></TD>
					<TD noWrap>物料名称：</TD>
					<TD><asp:Label id="lblpartName" runat="server"></asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap>生产数量：</TD>
					<TD><asp:Label id="lblqty" runat="server"></asp:Label></TD>
					<TD noWrap>库存单位：</TD>
					<TD><asp:Label id="lblunit" runat="server"></asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap>开工日期：</TD>
					<TD><asp:Label id="lblstart" runat="server"></asp:Label></TD>
					<TD noWrap>完工日期：</TD>
					<TD><asp:Label id="lblend" runat="server"></asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap>生产部门：</TD>
					<TD><asp:Label id="lbldept" runat="server"></asp:Label></TD>
					<TD noWrap>预入仓库：</TD>
					<TD><asp:Label id="lblinhouse" runat="server"></asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap>领料仓库：</TD>
					<TD><asp:Label id="lblouthouse" runat="server"></asp:Label></TD>
					<TD noWrap>销售订单号：</TD>
					<TD><asp:Label id="lblsaleno" runat="server"></asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap>销售订单行号：</TD>
					<TD><asp:Label id="lblsaleseq" runat="server"></asp:Label></TD>
					<TD noWrap>状态：</TD>
					<TD><asp:Label id="lblstate" runat="server"></asp:Label></TD>
				</TR>
			</TABLE>
			<P align="center"><INPUT type="button" value="关闭" onclick="window.close();"></P>
		</form>
	</body>
</HTML>
