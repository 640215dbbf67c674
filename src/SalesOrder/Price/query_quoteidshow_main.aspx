<%@ Page language="c#" Codebehind="query_quoteidshow_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Price.query_quoteidshow_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>query_quoteidshow_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="query_quoteidshow_main" method="post" runat="server">
			<TABLE id="tblForm" cellSpacing="1" cellPadding="1" border="0" style="FONT-SIZE: 9pt">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">报价单号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtQuoteID" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">报价日期</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtQuoteDate" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">客户编号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtClientID" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label4" runat="server">部门编号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtDeptID" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label5" runat="server">业务员</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtSaleMan" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label6" runat="server">货币名称</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtLucreName" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label7" runat="server">汇率</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtExchange_rate" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label8" runat="server">有效日期</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtAvailaDate" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label9" runat="server">跟催日期</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtUrgeDate" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label10" runat="server">制单人</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtMakeList" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label11" runat="server">状态</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtState" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label12" runat="server">备注</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtRemark" runat="server"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
