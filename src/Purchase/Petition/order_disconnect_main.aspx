<%@ Page language="c#" Codebehind="order_disconnect_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Petition.order_disconnect_main" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>order_disconnect_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="order_disconnect_main" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">采购数量合计：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox1" runat="server" Width="140px"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<uc1:DataGridPro id="DataGridPro1" runat="server" Top="30"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
