<%@ Page language="c#" Codebehind="month_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.inventory.print.month_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>月报表</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击输入框：记下要选的内容，提交后由服务器打开选择对话框
		function TextBoxCommon_OnDblClick(kind)
		{
			var f = document.forms["month_main"];
			f.elements["HiddenCommon"].value = kind;
			f.submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="month_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="../../images/yes.png"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 8px">
				<TR><TD noWrap><asp:Label id="Label1" runat="server">范围：</asp:Label></TD><TD><asp:DropDownList id="DropDownList1" runat="server" AutoPostBack="True"><asp:ListItem Value="物料编号" Selected="True">按物料编号（分仓库）</asp:ListItem><asp:ListItem Value="物料分类">按物料分类（分仓库）</asp:ListItem><asp:ListItem Value="商品代码">按商品代码（分仓库）</asp:ListItem><asp:ListItem Value="不分仓库">按物料编号（不分仓库）</asp:ListItem></asp:DropDownList></TD></TR>
				<TR><TD noWrap><asp:Label id="Label_start" runat="server">起始 物料编号：</asp:Label></TD><TD><asp:TextBox id="txtStartNumber" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label_end" runat="server">结束 物料编号：</asp:Label></TD><TD><asp:TextBox id="txtEndNumber" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label_depotStart" runat="server">起始 仓库编号：</asp:Label></TD><TD><asp:TextBox id="txtStartDepot" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label_depotEnd" runat="server">结束 仓库编号：</asp:Label></TD><TD><asp:TextBox id="txtEndDepot" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label5" runat="server">年份：</asp:Label></TD><TD><asp:TextBox id="txtYear" runat="server" Width="60px"></asp:TextBox>&nbsp;<asp:Label id="Label4" runat="server">月份：</asp:Label><asp:TextBox id="txtMonth" runat="server" Width="40px"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label6" runat="server">物料类型：</asp:Label></TD><TD><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="A" Selected="True">全部</asp:ListItem><asp:ListItem Value="C">成品</asp:ListItem><asp:ListItem Value="M">自制件</asp:ListItem><asp:ListItem Value="P">采购件</asp:ListItem><asp:ListItem Value="W">委外件</asp:ListItem></asp:RadioButtonList></TD></TR>
				<TR><TD noWrap><asp:Label id="Label7" runat="server">物料范围：</asp:Label></TD><TD><asp:RadioButtonList id="RadioButtonList2" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="A" Selected="True">全部</asp:ListItem><asp:ListItem Value="B">有库存</asp:ListItem><asp:ListItem Value="C">有收发</asp:ListItem></asp:RadioButtonList></TD></TR>
				<TR><TD noWrap><asp:Label id="Label8" runat="server">打印内容：</asp:Label></TD><TD><asp:RadioButtonList id="RadioButtonList3" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="A" Selected="True">数量和金额</asp:ListItem><asp:ListItem Value="B">数量</asp:ListItem><asp:ListItem Value="C">金额</asp:ListItem></asp:RadioButtonList></TD></TR>
				<TR><TD noWrap><asp:Label id="Label9" runat="server"></asp:Label></TD><TD><asp:CheckBox id="CheckBox1" runat="server" Text="显示明细"></asp:CheckBox>&nbsp;<asp:CheckBox id="CheckBox2" runat="server" Text="只含MRP物料"></asp:CheckBox></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
