<%@ Page language="c#" Codebehind="editplan_stuffclassify.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Order.editplan_stuffclassify" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>计划转生产订单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="editplan_stuffclassify" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">销售订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtSaleno" runat="server" Width="140px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server">销售订单行号：</asp:Label></TD>
					<TD><asp:TextBox id="txtSaleseq" runat="server" Width="140px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server">物料编号：</asp:Label></TD>
					<TD><asp:TextBox id="txtpart" runat="server" Width="140px" ReadOnly="True"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server">物料名称：</asp:Label></TD>
					<TD><asp:TextBox id="txtpartName" runat="server" Width="140px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label5" runat="server">修改计划量：</asp:Label></TD>
					<TD><asp:TextBox id="txtqty" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label6" runat="server">计划员：</asp:Label></TD>
					<TD><asp:TextBox id="txtplanner" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label7" runat="server">预开工日：</asp:Label></TD>
					<TD><asp:TextBox id="txtreldate" runat="server" Width="140px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label8" runat="server">预完工日：</asp:Label></TD>
					<TD><asp:TextBox id="txtduedate" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
