<%@ Page language="c#" Codebehind="querydemand03.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsCount.querydemand03" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>querydemand03</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="querydemand03" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<uc1:DataGridPro id="DataGridPro2" runat="server"></uc1:DataGridPro>
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 6px">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label7" runat="server">销售订单号码</asp:Label></TD>
					<TD><asp:TextBox id="TextBox7" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label6" runat="server">物料编号</asp:Label></TD>
					<TD><asp:TextBox id="TextBox6" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">物料单位</asp:Label></TD>
					<TD><asp:TextBox id="TextBox1" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label5" runat="server">型态</asp:Label></TD>
					<TD><asp:TextBox id="TextBox5" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD></TD>
					<TD></TD>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">MRP提前期</asp:Label></TD>
					<TD><asp:TextBox id="TextBox2" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">现存量</asp:Label></TD>
					<TD><asp:TextBox id="TextBox3" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label4" runat="server">供需政策</asp:Label></TD>
					<TD><asp:TextBox id="TextBox4" runat="server"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
