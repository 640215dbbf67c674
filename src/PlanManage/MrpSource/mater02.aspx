<%@ Page language="c#" Codebehind="mater02.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpSource.mater02" %>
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
		<form id="mater02" method="post" runat="server">
			<asp:CheckBox id="CheckBox1" runat="server" Visible="False"></asp:CheckBox>
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 6px">
				<TR>
					<TD noWrap>物料数：</TD>
					<TD noWrap><asp:Label id="Label1" runat="server"></asp:Label></TD>
				</TR>
			</TABLE>
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
