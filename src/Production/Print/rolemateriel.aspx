<%@ Page language="c#" Codebehind="rolemateriel.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Print.rolemateriel" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印工序用料</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="rolemateriel" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 10px">
				<TR>
					<TD>打印工序用料</TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
