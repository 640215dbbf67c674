<%@ Page language="c#" Codebehind="carryPlan_mater_right.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.ProductionPlan.carryPlan_mater_right" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>生产计划执行</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="carryPlan_mater_right" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 6px">
				<TR>
					<TD noWrap>起始日期：</TD>
					<TD><asp:TextBox id="txtStart" runat="server" Width="100px"></asp:TextBox></TD>
					<TD noWrap>结束日期：</TD>
					<TD><asp:TextBox id="txtEnd" runat="server" Width="100px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap>物料编号：</TD>
					<TD><asp:TextBox id="TextBox1" runat="server" Width="100px"></asp:TextBox></TD>
					<TD noWrap>物料名称：</TD>
					<TD><asp:TextBox id="TextBox2" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap>数量：</TD>
					<TD><asp:TextBox id="txtCount" runat="server" Width="100px"></asp:TextBox></TD>
					<TD colSpan="2"><asp:Label id="Label1" runat="server"></asp:Label></TD>
				</TR>
			</TABLE>
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
