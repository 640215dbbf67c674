<%@ Page language="c#" Codebehind="colligate_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Print.colligate_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>综合报表</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="colligate_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOk" Text="确定" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 8px">
				<TR><TD colSpan="2"><asp:Label id="Label1" runat="server"></asp:Label> <asp:Label id="Label2" runat="server"></asp:Label> <asp:Label id="Label3" runat="server"></asp:Label> <asp:Label id="Label4" runat="server"></asp:Label> <asp:Label id="Label5" runat="server"></asp:Label> <asp:Label id="Label6" runat="server"></asp:Label> <asp:Label id="Label7" runat="server"></asp:Label> <asp:Label id="Label8" runat="server"></asp:Label> <asp:Label id="Label9" runat="server"></asp:Label></TD></TR>
				<TR><TD colSpan="2"><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="按物料" Selected="True">按物料</asp:ListItem><asp:ListItem Value="按物料分类">按物料分类</asp:ListItem><asp:ListItem Value="按商品代码">按商品代码</asp:ListItem></asp:RadioButtonList></TD></TR>
				<TR><TD colSpan="2"><asp:RadioButtonList id="RadioButtonList2" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="标准成本" Selected="True">标准成本</asp:ListItem><asp:ListItem Value="平均成本">平均成本</asp:ListItem></asp:RadioButtonList></TD></TR>
				<TR><TD noWrap>起始物料：</TD><TD><asp:TextBox id="txtStartProductID" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap>截止物料：</TD><TD><asp:TextBox id="txtEndProductID" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap>年份：</TD><TD><asp:TextBox id="txtYear" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap>月份：</TD><TD><asp:TextBox id="txtMonth" runat="server"></asp:TextBox></TD></TR>
				<TR><TD colSpan="2"><asp:CheckBox id="CBox2" runat="server" AutoPostBack="True"></asp:CheckBox></TD></TR>
				<TR><TD colSpan="2"><asp:CheckBox id="CBox1" runat="server" AutoPostBack="True"></asp:CheckBox></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
