<%@ Page language="c#" Codebehind="edit_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Materiel.edit_main" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>申请单修改</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="edit_main" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR><TD noWrap><asp:Label id="Label1" runat="server">生产订单号：</asp:Label></TD><TD><asp:TextBox id="txtno" runat="server" Width="110px" ReadOnly="True"></asp:TextBox></TD><TD noWrap><asp:Label id="Label2" runat="server">行号：</asp:Label></TD><TD><asp:TextBox id="txtseq" runat="server" Width="50px" ReadOnly="True"></asp:TextBox></TD><TD noWrap><asp:Label id="Label3" runat="server">生产数量：</asp:Label></TD><TD><asp:TextBox id="txtcount" runat="server" Width="80px" ReadOnly="True"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label4" runat="server">物料编号：</asp:Label></TD><TD><asp:TextBox id="txtMid" runat="server" Width="110px" ReadOnly="True"></asp:TextBox></TD><TD noWrap><asp:Label id="Label5" runat="server">物料名称：</asp:Label></TD><TD><asp:TextBox id="txtMname" runat="server" Width="160px" ReadOnly="True"></asp:TextBox></TD><TD noWrap><asp:Label id="Label6" runat="server">父项系数：</asp:Label></TD><TD><asp:TextBox id="txtcus" runat="server" Width="80px" ReadOnly="True"></asp:TextBox></TD></TR>
			</TABLE>
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
