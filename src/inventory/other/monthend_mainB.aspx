<%@ Page language="c#" Codebehind="monthend_mainB.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.other.monthend_mainB" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>月结</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<body MS_POSITIONING="FlowLayout" leftMargin="0" topMargin="0">
		<form id="monthend_mainB" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">上次月结年度：</asp:Label></TD>
					<TD><asp:TextBox id="txtLaseYear" runat="server" Width="60px" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server">月份：</asp:Label></TD>
					<TD><asp:TextBox id="txtLaseMonth" runat="server" Width="40px" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server" CssClass="MustFillItem">本次年度：</asp:Label></TD>
					<TD><asp:TextBox id="txtYear" runat="server" Width="60px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server" CssClass="MustFillItem">月份：</asp:Label></TD>
					<TD><asp:TextBox id="txtMonth" runat="server" Width="40px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label5" runat="server">期间从：</asp:Label></TD>
					<TD><asp:TextBox id="txtDateStart" runat="server" Width="90px" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label6" runat="server">至：</asp:Label></TD>
					<TD><asp:TextBox id="txtDateEnd" runat="server" Width="90px" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label8" runat="server">起始物料：</asp:Label></TD>
					<TD><asp:TextBox id="txtStartGoods" runat="server" Width="110px"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label9" runat="server">结束物料：</asp:Label></TD>
					<TD><asp:TextBox id="txtEndGoods" runat="server" Width="110px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label7" runat="server">上次执行时间：</asp:Label></TD>
					<TD colSpan="3"><asp:TextBox id="txtClock" runat="server" Width="150px" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
