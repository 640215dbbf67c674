<%@ Page language="c#" Codebehind="onofforder2_query.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Order.onofforder2_query" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>查询</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<body MS_POSITIONING="FlowLayout">
		<form id="onofforder2_query" method="post" runat="server">
			<TABLE cellSpacing="6" cellPadding="0" border="0" style="MARGIN: 20px">
				<TR>
					<TD noWrap>采购订单号从：</TD>
					<TD><asp:TextBox id="txtStartNum" runat="server" Width="140px" MaxLength="9"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap>到：</TD>
					<TD><asp:TextBox id="txtEndNum" runat="server" Width="140px" MaxLength="9"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD colSpan="2" align="center">
						<asp:Button id="btnOK" runat="server" Text="确定" Width="70px"></asp:Button>&nbsp;
						<asp:Button id="btnCancel" runat="server" Text="取消" Width="70px"></asp:Button>
					</TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
