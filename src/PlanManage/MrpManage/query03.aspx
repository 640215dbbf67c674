<%@ Page language="c#" Codebehind="query03.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpManage.query03" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>query03</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="query03" method="post" runat="server">
			<TABLE cellSpacing="2" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">订单号码</asp:Label></TD>
					<TD><asp:TextBox id="TextBox1" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">物料单位</asp:Label></TD>
					<TD><asp:TextBox id="txtUite" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label5" runat="server">MRP提前期</asp:Label></TD>
					<TD><asp:TextBox id="txtPre" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label7" runat="server">批量原则</asp:Label></TD>
					<TD><asp:TextBox id="txtMethod" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label6" runat="server">现有量</asp:Label></TD>
					<TD><asp:TextBox id="txtNow" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label4" runat="server">现有量</asp:Label></TD>
					<TD><asp:TextBox id="txtType" runat="server"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<uc1:DataGridPro id="DataGridPro2" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
