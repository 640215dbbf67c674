<%@ Page language="c#" Codebehind="measureclassify_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.EquipmentInfo.measureclassify_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>量具分类维护</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="measureclassify_main" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label3" runat="server">增加方式</asp:Label></TD>
					<TD><asp:DropDownList id="DropDownList1" runat="server" AutoPostBack="True" Width="150px"></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label1" runat="server">分类编号</asp:Label></TD>
					<TD><asp:TextBox id="TextBox1" runat="server" Width="150px"></asp:TextBox><asp:Label id="Label4" runat="server" ForeColor="Red">*</asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label2" runat="server">分类名称</asp:Label></TD>
					<TD><asp:TextBox id="TextBox2" runat="server" Width="150px"></asp:TextBox><asp:Label id="Label5" runat="server" ForeColor="Red">*</asp:Label></TD>
				</TR>
				<TR>
					<TD></TD>
					<TD><asp:Label id="Label6" runat="server"></asp:Label></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
