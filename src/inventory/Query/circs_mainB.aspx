<%@ Page language="c#" Codebehind="circs_mainB.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Query.circs_mainB" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>仓库库存状况</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="circs_mainB" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="3" cellPadding="0" border="0" style="MARGIN: 4px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">物料编号：</asp:Label></TD><TD><asp:TextBox id="txtNumber" runat="server"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server">物料名称：</asp:Label></TD><TD><asp:TextBox id="txtName" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server">规格型号：</asp:Label></TD><TD><asp:TextBox id="txtRule" runat="server"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server">库存单位：</asp:Label></TD><TD><asp:TextBox id="txtDBit" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label5" runat="server">辅助单位：</asp:Label></TD><TD><asp:TextBox id="txtABit" runat="server"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label17" runat="server">仓库名称：</asp:Label></TD><TD><asp:TextBox id="txtDName" runat="server"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<TABLE id="Table2" cellSpacing="3" cellPadding="0" border="0" style="MARGIN: 4px">
				<TR>
					<TD noWrap><asp:Label id="Label6" runat="server">现有数量：</asp:Label></TD><TD noWrap width="80"><asp:Label id="Label_Save" runat="server"></asp:Label></TD>
					<TD noWrap><asp:Label id="Label7" runat="server">分配数量：</asp:Label></TD><TD noWrap width="80"><asp:Label id="Label_About" runat="server"></asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label8" runat="server">在单数量：</asp:Label></TD><TD noWrap width="80"><asp:Label id="Label_odd" runat="server"></asp:Label></TD>
					<TD noWrap><asp:Label id="Label9" runat="server">在检量：</asp:Label></TD><TD noWrap width="80"><asp:Label id="Label_Checked" runat="server"></asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label10" runat="server">现存可用量：</asp:Label></TD><TD noWrap width="80"><asp:Label id="Label_Can" runat="server"></asp:Label></TD>
					<TD noWrap colSpan="2"><asp:Label id="Label11" runat="server">＝现有数量－分配数量</asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label12" runat="server">可用量：</asp:Label></TD><TD noWrap width="80"><asp:Label id="Label_use" runat="server"></asp:Label></TD>
					<TD noWrap colSpan="2"><asp:Label id="Label13" runat="server">＝现有数量－分配数量＋在单数量</asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label14" runat="server">辅助量：</asp:Label></TD><TD noWrap width="80"><asp:Label id="Label_Help" runat="server"></asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap colSpan="4"><asp:Label id="Label15" runat="server"></asp:Label><asp:Label id="Label16" runat="server"></asp:Label></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
