<%@ Page language="c#" Codebehind="frostclass_main.cs" AutoEventWireup="false" Inherits="brametra.inventory.Check.frostclass_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>按类冻结</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击输入框：记下要选的内容，提交后由服务器打开选择对话框
		function TextBoxCommon_OnDblClick(kind)
		{
			var f = document.forms["frostclass_main"];
			f.elements["HiddenCommon"].value = kind;
			f.submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="frostclass_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server">冻结范围：</asp:Label></TD>
					<TD><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal" AutoPostBack="True"><asp:ListItem Value="物料编号" Selected="True">物料编号</asp:ListItem><asp:ListItem Value="物料分类">物料分类</asp:ListItem><asp:ListItem Value="商品代码">商品代码</asp:ListItem></asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label_start" runat="server">起始 物料编号：</asp:Label></TD>
					<TD><asp:TextBox id="txtStartNumber" runat="server" Width="140px" ToolTip="双击选择"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label_end" runat="server">结束 物料编号：</asp:Label></TD>
					<TD><asp:TextBox id="txtEndNumber" runat="server" Width="140px" ToolTip="双击选择"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label4" runat="server">盘点单前缀：</asp:Label></TD>
					<TD><asp:TextBox id="txtPrefix" runat="server" Width="80px" AutoPostBack="True" ToolTip="双击选择"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label5" runat="server">起始盘点单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtNumber" runat="server" Width="140px" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label6" runat="server">选项：</asp:Label></TD>
					<TD><asp:CheckBox id="CheckBox1" runat="server" Text="清除这些物料原有的盘点资料"></asp:CheckBox><BR>
						<asp:CheckBox id="CheckBox2" runat="server" Text="只冻结现存量不为零的物料"></asp:CheckBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
