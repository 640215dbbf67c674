<%@ Page language="c#" Codebehind="printdrop_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.Check.printdrop_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印盘点数量</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击输入框：记下要选的内容，提交后由服务器打开选择对话框
		function TextBoxCommon_OnDblClick(kind)
		{
			var f = document.forms["printdrop_main"];
			f.elements["HiddenCommon"].value = kind;
			f.submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="printdrop_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">打印范围：</asp:Label></TD>
					<TD><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal" AutoPostBack="True"><asp:ListItem Value="盘点单号" Selected="True">按盘点单号</asp:ListItem><asp:ListItem Value="仓库编号">按仓库编号</asp:ListItem></asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="LabelStartGroup" runat="server">起始 盘点数量：</asp:Label></TD>
					<TD><asp:TextBox id="txtStartNumber" runat="server" Width="140px" ToolTip="双击选择"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="labelEndGroup" runat="server">结束 盘点数量：</asp:Label></TD>
					<TD><asp:TextBox id="txtEndNumber" runat="server" Width="140px" ToolTip="双击选择"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD></TD>
					<TD><asp:CheckBox id="CheckBox1" runat="server" Text="不打印帐面数量"></asp:CheckBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
