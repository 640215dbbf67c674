<%@ Page language="c#" Codebehind="testcontent_main_topshow.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Standard.testcontent_main_topshow" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>检验内容</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="testcontent_main_topshow" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 6px">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">检验内容编号</asp:Label></TD>
					<TD><asp:TextBox id="txtContentNumber" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">说明</asp:Label></TD>
					<TD><asp:TextBox id="txtDescription" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">复制检验内容</asp:Label></TD>
					<TD><asp:TextBox id="txtCopiedContentNumber" runat="server" ToolTip="双击选择"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
