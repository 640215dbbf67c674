<%@ Page language="c#" Codebehind="mpsmanage_mater_right.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsmanage_mater_right" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>物料选择</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mpsmanage_mater_right" method="post" runat="server">
			<TABLE cellSpacing="2" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
				<TR>
					<TD noWrap><asp:TextBox id="TextBox1" runat="server" ReadOnly="True" BorderStyle="None" Width="60px">起始物料</asp:TextBox></TD>
					<TD><asp:TextBox id="txtStart" runat="server" ReadOnly="True" Width="140px"></asp:TextBox></TD>
					<TD noWrap><asp:TextBox id="TextBox2" runat="server" ReadOnly="True" BorderStyle="None" Width="60px">结束物料</asp:TextBox></TD>
					<TD><asp:TextBox id="txtEnd" runat="server" ReadOnly="True" Width="140px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD colspan="4">勾选物料：第一个为起始，第二个为结束，退出时带回。
						<asp:Label id="Label1" runat="server" ForeColor="Red">没有符合条件的物料</asp:Label>
						<asp:TextBox id="txtCount" runat="server" ReadOnly="True" BorderStyle="None" Width="60px"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
