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
				<TR><TD colSpan="2"><asp:Label id="Label1" runat="server"></asp:Label> <asp:Label id="Label_end" runat="server"></asp:Label> <asp:Label id="Label_start" runat="server"></asp:Label> <asp:Label id="Label4" runat="server"></asp:Label> <asp:Label id="Label5" runat="server"></asp:Label> <asp:Label id="Label6" runat="server"></asp:Label> <asp:Label id="Label7" runat="server"></asp:Label> <asp:Label id="Label8" runat="server"></asp:Label> <asp:Label id="Label9" runat="server"></asp:Label> <asp:Label id="Label_depotEnd" runat="server"></asp:Label> <asp:Label id="Label_depotStart" runat="server"></asp:Label></TD></TR>
				<TR><TD noWrap>截止物料：</TD><TD><asp:TextBox id="txtEndNumber" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap>起始物料：</TD><TD><asp:TextBox id="txtStartNumber" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap>截止仓库：</TD><TD><asp:TextBox id="txtEndDepot" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap>起始仓库：</TD><TD><asp:TextBox id="txtStartDepot" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap>月份：</TD><TD><asp:TextBox id="txtMonth" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap>年份：</TD><TD><asp:TextBox id="txtYear" runat="server"></asp:TextBox></TD></TR>
				<TR><TD colSpan="2"><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="全部" Selected="True">全部</asp:ListItem><asp:ListItem Value="成品">成品</asp:ListItem><asp:ListItem Value="自制件">自制件</asp:ListItem><asp:ListItem Value="采购件">采购件</asp:ListItem><asp:ListItem Value="委外件">委外件</asp:ListItem></asp:RadioButtonList></TD></TR>
				<TR><TD colSpan="2"><asp:RadioButtonList id="RadioButtonList2" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="全部" Selected="True">全部</asp:ListItem><asp:ListItem Value="有库存">有库存</asp:ListItem><asp:ListItem Value="有收发">有收发</asp:ListItem></asp:RadioButtonList></TD></TR>
				<TR><TD colSpan="2"><asp:RadioButtonList id="RadioButtonList3" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="全部" Selected="True">全部</asp:ListItem><asp:ListItem Value="数量">数量</asp:ListItem><asp:ListItem Value="金额">金额</asp:ListItem></asp:RadioButtonList></TD></TR>
				<TR><TD colSpan="2"><asp:CheckBox id="CheckBox1" runat="server"></asp:CheckBox></TD></TR>
				<TR><TD colSpan="2"><asp:CheckBox id="CheckBox2" runat="server"></asp:CheckBox></TD></TR>
				<TR><TD colSpan="2"><asp:DropDownList id="DropDownList1" runat="server" AutoPostBack="True"><asp:ListItem Value="物料编号" Selected="True">物料编号</asp:ListItem><asp:ListItem Value="物料分类">物料分类</asp:ListItem><asp:ListItem Value="商品代码">商品代码</asp:ListItem><asp:ListItem Value="按仓库">按仓库</asp:ListItem></asp:DropDownList></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
