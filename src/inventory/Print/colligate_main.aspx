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
		<script language="javascript">
		// 双击输入框：记下要选的内容，提交后由服务器打开选择对话框
		function DataGridPro_OnDblClick(kind)
		{
			var f = document.forms["colligate_main"];
			f.elements["HiddenCommon"].value = kind;
			f.submit();
			return false;
		}
		</script>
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
				<TR><TD noWrap><asp:Label id="Label1" runat="server">物料类型：</asp:Label></TD><TD><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="1" Selected="True">全部</asp:ListItem><asp:ListItem Value="2">自制件</asp:ListItem><asp:ListItem Value="P">采购件</asp:ListItem></asp:RadioButtonList></TD></TR>
				<TR><TD noWrap><asp:Label id="Label2" runat="server">成本：</asp:Label></TD><TD><asp:RadioButtonList id="RadioButtonList2" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="标准成本" Selected="True">标准成本</asp:ListItem><asp:ListItem Value="平均成本">平均成本</asp:ListItem></asp:RadioButtonList></TD></TR>
				<TR><TD noWrap><asp:Label id="Label3" runat="server">起始 物料编号：</asp:Label></TD><TD><asp:TextBox id="txtStartProductID" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label4" runat="server">结束 物料编号：</asp:Label></TD><TD><asp:TextBox id="txtEndProductID" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label5" runat="server">单据年份：</asp:Label></TD><TD><asp:TextBox id="txtYear" runat="server" Width="60px"></asp:TextBox>&nbsp;<asp:Label id="Label6" runat="server">月份：</asp:Label><asp:TextBox id="txtMonth" runat="server" Width="40px"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label7" runat="server"></asp:Label></TD><TD><asp:CheckBox id="CBox1" runat="server" AutoPostBack="True" Text="不打印小计"></asp:CheckBox>&nbsp;<asp:CheckBox id="CBox2" runat="server" AutoPostBack="True" Text="不打印总计"></asp:CheckBox></TD></TR>
				<TR><TD colSpan="2"><asp:Label id="Label8" runat="server"></asp:Label><asp:Label id="Label9" runat="server"></asp:Label></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
