<%@ Page language="c#" Codebehind="onofforder1_main1.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Order.onofforder1_main1" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>onofforder1_main1</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="onofforder1_main1" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">采购订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtOrdernum" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server">供应商：</asp:Label></TD>
					<TD><asp:TextBox id="txtProvider" runat="server"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label3" runat="server">供应商简称：</asp:Label></TD>
					<TD><asp:TextBox id="txtProviderShort" runat="server"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
