<%@ Page language="c#" Codebehind="date03.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsParameter.date03" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>date03</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="date03" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 6px">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">时格编号</asp:Label></TD>
					<TD><asp:TextBox id="txtCode" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">说明</asp:Label></TD>
					<TD><asp:TextBox id="txtDescription" runat="server"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
