<%@ Page language="c#" Codebehind="payment_add_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.FinanceInfo.payment_add_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>增加付款条件</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="payment_add_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnNext" Text="下一条" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label1" runat="server">付款条件编号</asp:Label></TD>
					<TD><asp:TextBox id="txtID" runat="server" Width="150px"></asp:TextBox><font color="red">*</font></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label2" runat="server">付款条件名称</asp:Label></TD>
					<TD><asp:TextBox id="txtName" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label3" runat="server">信用天数</asp:Label></TD>
					<TD><asp:TextBox id="txtDay" runat="server" Width="150px"></asp:TextBox><font color="red">*</font></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label4" runat="server">优惠天数1</asp:Label></TD>
					<TD><asp:TextBox id="txtYhDay1" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label8" runat="server">优惠率1</asp:Label></TD>
					<TD><asp:TextBox id="txtRate1" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label9" runat="server">优惠天数2</asp:Label></TD>
					<TD><asp:TextBox id="txtYhDay2" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label10" runat="server">优惠率2</asp:Label></TD>
					<TD><asp:TextBox id="txtRate2" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label11" runat="server">优惠天数3</asp:Label></TD>
					<TD><asp:TextBox id="txtYhDay3" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="lable4" runat="server">优惠率3</asp:Label></TD>
					<TD><asp:TextBox id="txtRate3" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="lable2" runat="server">优惠天数4</asp:Label></TD>
					<TD><asp:TextBox id="txtYhDay4" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="lable1" runat="server">优惠率4</asp:Label></TD>
					<TD><asp:TextBox id="txtRate4" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
