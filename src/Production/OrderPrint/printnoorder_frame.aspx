<%@ Page language="c#" Codebehind="printnoorder_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.OrderPrint.printnoorder_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印未审订单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击文本框：打开对应的选择对话框
		function OnDbClick(id)
		{
			document.forms["printnoorder_frame"].action = "printnoorder_frame.aspx?db=true&txtdb=" + id;
			document.forms["printnoorder_frame"].submit();
		}
		// 修改文本框后：检查输入
		function OnBlur(id)
		{
			document.forms["printnoorder_frame"].action = "printnoorder_frame.aspx?bl=true&txtbl=" + id;
			document.forms["printnoorder_frame"].submit();
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="printnoorder_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 10px">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">打印方式：</asp:Label></TD>
					<TD colSpan="3"><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal" AutoPostBack="True">
						<asp:ListItem Value="1" Selected="True">销售订单号码</asp:ListItem>
						<asp:ListItem Value="2">物料编号</asp:ListItem>
						<asp:ListItem Value="3">生产订单号</asp:ListItem>
					</asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">起始销售订单号码：</asp:Label></TD>
					<TD><asp:TextBox id="txtSale1" runat="server" Width="110px" title="请双击选择" ondblclick="OnDbClick('txtSale1')" onchange="OnBlur('txtSale1')"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label4" runat="server">结束销售订单号码：</asp:Label></TD>
					<TD><asp:TextBox id="txtSale2" runat="server" Width="110px" title="请双击选择" ondblclick="OnDbClick('txtSale2')" onchange="OnBlur('txtSale2')"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label5" runat="server">起始物料编号：</asp:Label></TD>
					<TD><asp:TextBox id="txtStuff1" runat="server" Width="110px" title="请双击选择" ondblclick="OnDbClick('txtStuff1')" onchange="OnBlur('txtStuff1')"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label8" runat="server">结束物料编号：</asp:Label></TD>
					<TD><asp:TextBox id="txtStuff2" runat="server" Width="110px" title="请双击选择" ondblclick="OnDbClick('txtStuff2')" onchange="OnBlur('txtStuff2')"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label6" runat="server">起始生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtNo1" runat="server" Width="110px" title="请双击选择" ondblclick="OnDbClick('txtNo1')" onchange="OnBlur('txtNo1')"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label7" runat="server">结束生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtNo2" runat="server" Width="110px" title="请双击选择" ondblclick="OnDbClick('txtNo2')" onchange="OnBlur('txtNo2')"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">结束栏位必须填写</asp:Label></TD>
					<TD></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
