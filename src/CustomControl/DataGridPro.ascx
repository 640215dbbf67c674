<%@ Control Language="c#" AutoEventWireup="false" Codebehind="DataGridPro.cs" Inherits="brametra.CustomControl.DataGridPro" TargetSchema="http://schemas.microsoft.com/intellisense/ie5"%>
<%@ Register TagPrefix="bm" Namespace="brametra.CustomControl" Assembly="brametra" %>
<bm:StyledDataGrid id="theDataGrid" runat="server" AutoGenerateColumns="False" AllowPaging="False" BorderColor="DarkGray" BorderWidth="1px" GridLines="Both" CellPadding="2" CellSpacing="0" BackColor="White" Font-Size="9pt">
	<HeaderStyle Wrap="False" HorizontalAlign="Center" BackColor="WhiteSmoke"></HeaderStyle>
	<PagerStyle Mode="NumericPages" HorizontalAlign="Left"></PagerStyle>
</bm:StyledDataGrid>
