<%@ Page language="c#" Codebehind="parameter_add_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.SoftwareInfo.parameter_add_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>增加参数规则</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="parameter_add_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnNext" Text="下一条" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<asp:Label id="Label8" runat="server" Font-Bold="True">增加参数规则</asp:Label>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label1" runat="server">名称</asp:Label></TD>
					<TD><asp:TextBox id="txtParaName" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label2" runat="server">描述</asp:Label></TD>
					<TD><asp:TextBox id="txtParaDescribe" runat="server" TextMode="MultiLine" Rows="3" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label3" runat="server">类型</asp:Label></TD>
					<TD><asp:TextBox id="txtParaStyle" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label4" runat="server">设置值</asp:Label></TD>
					<TD><asp:TextBox id="txtParaSetup" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label5" runat="server">缺省值</asp:Label></TD>
					<TD><asp:TextBox id="txtParaDefault" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label6" runat="server">是否可见</asp:Label></TD>
					<TD><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="是" Selected="True">是</asp:ListItem><asp:ListItem Value="否">否</asp:ListItem></asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="Label7" runat="server">是否有效</asp:Label></TD>
					<TD><asp:RadioButtonList id="RadioButtonList2" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="是" Selected="True">是</asp:ListItem><asp:ListItem Value="否">否</asp:ListItem></asp:RadioButtonList></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
