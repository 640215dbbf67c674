<%@ Control Language="c#" AutoEventWireup="false" Codebehind="MultiSelection.ascx.cs" Inherits="brametra.CustomControl.MultiSelection" TargetSchema="http://schemas.microsoft.com/intellisense/ie5"%>
<TABLE cellSpacing="0" cellPadding="2" border="0" style="FONT-SIZE: 10pt">
	<TR>
		<TD><asp:Label id="Label1" runat="server"><%=LeftHeader%></asp:Label></TD>
		<TD></TD>
		<TD><asp:Label id="Label2" runat="server"><%=RightHeader%></asp:Label></TD>
	</TR>
	<TR>
		<TD><asp:ListBox id="lstbxLeft" runat="server" Width="150px" Height="200px" SelectionMode="Multiple"></asp:ListBox></TD>
		<TD align="center">
			<asp:Button id="btnAdd" runat="server" Text="&gt;" Width="40px"></asp:Button><BR>
			<asp:Button id="btnAddAll" runat="server" Text="&gt;&gt;" Width="40px"></asp:Button><BR>
			<asp:Button id="btnRemove" runat="server" Text="&lt;" Width="40px"></asp:Button><BR>
			<asp:Button id="btnRemoveAll" runat="server" Text="&lt;&lt;" Width="40px"></asp:Button>
		</TD>
		<TD><asp:ListBox id="lstbxRight" runat="server" Width="150px" Height="200px" SelectionMode="Multiple"></asp:ListBox></TD>
	</TR>
</TABLE>
