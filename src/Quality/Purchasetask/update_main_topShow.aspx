<%@ Page language="c#" Codebehind="update_main_topShow.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Purchasetask.update_main_topShow" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>检验单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="update_main_topShow" method="post" runat="server">
			<asp:DataGrid id="DataGrid1" runat="server" Width="100%" Font-Size="9pt" CellPadding="2" BorderWidth="1px">
				<HeaderStyle BackColor="#D4D0C8"></HeaderStyle>
			</asp:DataGrid>
		</form>
	</body>
</HTML>
