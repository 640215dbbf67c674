<%@ Page language="c#" Codebehind="input1401.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpSource.input1401" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>预测单号范围</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="input1401" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
			</iewc:Toolbar>
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">起始预测单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtIDStart" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server">结束预测单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtIDEnd" runat="server"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
		</form>
	</body>
</HTML>
