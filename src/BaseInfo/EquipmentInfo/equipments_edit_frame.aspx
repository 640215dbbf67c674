<%@ Page language="c#" Codebehind="equipments_edit_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.EquipmentInfo.equipments_edit_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>修改生产设备</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="equipments_edit_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label1" runat="server">生产设备编号</asp:Label></TD>
					<TD><asp:TextBox id="TextBox1" runat="server" Width="150px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label2" runat="server">生产设备名称</asp:Label></TD>
					<TD><asp:TextBox id="TextBox2" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label3" runat="server">生产设备规格</asp:Label></TD>
					<TD><asp:TextBox id="TextBox3" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label4" runat="server">设备分类</asp:Label></TD>
					<TD><asp:DropDownList id="DropDownList1" runat="server" Width="150px"></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label5" runat="server">制造费用费率</asp:Label></TD>
					<TD><asp:TextBox id="TextBox5" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label6" runat="server">人工费用费率</asp:Label></TD>
					<TD><asp:TextBox id="TextBox6" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label7" runat="server">备注</asp:Label></TD>
					<TD><asp:TextBox id="TextBox7" runat="server" Width="200px" TextMode="MultiLine" Rows="4"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
