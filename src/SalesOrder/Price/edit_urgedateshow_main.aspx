<%@ Page language="c#" Codebehind="edit_urgedate_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Price.edit_urgedateshow_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>edit_urgedateshow_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="edit_urgedateshow_main" method="post" runat="server">
			<TABLE id="tblForm" cellSpacing="1" cellPadding="1" border="0" style="FONT-SIZE: 9pt">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">报价单号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtQuoteID" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">报价日期</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtQuoteDate" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label4" runat="server">客户编号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtClientID" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label5" runat="server">业务员</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtSaleMan" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label6" runat="server">本次跟催日期</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtCurrentUrgeDate" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label7" runat="server">下次跟催日期</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtNextUrgeDate" runat="server"></asp:TextBox><asp:CheckBox id="CheckBox1" runat="server" Text="继续跟催"></asp:CheckBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>

