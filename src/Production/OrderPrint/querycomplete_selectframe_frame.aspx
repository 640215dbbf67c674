<%@ Page language="c#" Codebehind="querycomplete_selectframe_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.OrderPrint.querycomplete_selectframe_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>完工查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击文本框：打开对应的选择对话框
		function OnDbClick(id)
		{
			document.forms["querycomplete_selectframe_frame"].action = "querycomplete_selectframe_frame.aspx?db=true&txtdb=" + id;
			document.forms["querycomplete_selectframe_frame"].submit();
		}
		// 修改文本框后：检查输入
		function OnBlur(id)
		{
			document.forms["querycomplete_selectframe_frame"].action = "querycomplete_selectframe_frame.aspx?bl=true&txtbl=" + id;
			document.forms["querycomplete_selectframe_frame"].submit();
		}
		// 选择查询依据：TextBox3 记下所选的依据，起止栏位清空
		function OnKind(oList)
		{
			document.getElementById("TextBox3").value = oList.options[oList.selectedIndex].text;
			document.getElementById("TextBox1").value = "";
			document.getElementById("TextBox2").value = "";
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="querycomplete_selectframe_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnYes" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 10px">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">查询依据：</asp:Label></TD>
					<TD><asp:DropDownList id="DropDownList1" runat="server" onchange="OnKind(this)">
						<asp:ListItem Value="生产订单号">生产订单号</asp:ListItem>
						<asp:ListItem Value="销售订单号码">销售订单号码</asp:ListItem>
						<asp:ListItem Value="物料编号">物料编号</asp:ListItem>
						<asp:ListItem Value="预完工日">预完工日</asp:ListItem>
						<asp:ListItem Value="生产部门">生产部门</asp:ListItem>
					</asp:DropDownList>
					<asp:TextBox id="TextBox3" runat="server" Width="90px" BorderStyle="None" onfocus="this.blur()"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">订单状态：</asp:Label></TD>
					<TD><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal">
						<asp:ListItem Value="1" Selected="True">未关闭</asp:ListItem>
						<asp:ListItem Value="2">已关闭</asp:ListItem>
					</asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:TextBox id="TextBox4" runat="server" Width="60px" ReadOnly="True" BorderStyle="None">起始：</asp:TextBox></TD>
					<TD><asp:TextBox id="TextBox1" runat="server" Width="120px" title="请双击选择" ondblclick="OnDbClick('TextBox1')" onchange="OnBlur('TextBox1')"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:TextBox id="TextBox5" runat="server" Width="60px" ReadOnly="True" BorderStyle="None">结束：</asp:TextBox></TD>
					<TD><asp:TextBox id="TextBox2" runat="server" Width="120px" title="请双击选择" ondblclick="OnDbClick('TextBox2')" onchange="OnBlur('TextBox2')"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label5" runat="server">结束栏位必须填写</asp:Label></TD>
					<TD></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
