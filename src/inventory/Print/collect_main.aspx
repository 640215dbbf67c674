<%@ Page language="c#" Codebehind="collect_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.print.collect_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>收发汇总表</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击输入框：记下要选的内容，提交后由服务器打开选择对话框
		function TextBoxCommon_OnDblClick(kind)
		{
			var f = document.forms["collect_main"];
			f.elements["HiddenCommon"].value = kind;
			f.submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="collect_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="../../images/yes.png"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 8px">
				<TR><TD noWrap><asp:Label id="Label1" runat="server">起始 物料编号：</asp:Label></TD><TD><asp:TextBox id="txtStartGoods" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label2" runat="server">结束 物料编号：</asp:Label></TD><TD><asp:TextBox id="txtEndGoods" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label3" runat="server">起始 仓库编号：</asp:Label></TD><TD><asp:TextBox id="txtStartDepot" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label4" runat="server">结束 仓库编号：</asp:Label></TD><TD><asp:TextBox id="txtEndDepot" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label5" runat="server">起始 单据日期：</asp:Label></TD><TD><asp:TextBox id="txtStartDate" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label6" runat="server">结束 单据日期：</asp:Label></TD><TD><asp:TextBox id="txtEndDate" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label7" runat="server">成本：</asp:Label></TD><TD><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="标准成本" Selected="True">标准成本</asp:ListItem><asp:ListItem Value="平均成本">平均成本</asp:ListItem></asp:RadioButtonList></TD></TR>
				<TR><TD></TD><TD><asp:CheckBox id="CheckBox1" runat="server" Text="打印金额"></asp:CheckBox></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
