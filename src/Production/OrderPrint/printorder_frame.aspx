<%@ Page language="c#" Codebehind="printorder_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.OrderPrint.printorder_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印生产订单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击文本框：打开对应的选择对话框
		function OnDbClick(id)
		{
			document.forms["printorder_frame"].action = "printorder_frame.aspx?db=true&txtdb=" + id;
			document.forms["printorder_frame"].submit();
		}
		// 修改文本框后：检查输入
		function OnBlur(id)
		{
			document.forms["printorder_frame"].action = "printorder_frame.aspx?bl=true&txtbl=" + id;
			document.forms["printorder_frame"].submit();
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="printorder_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 10px">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">起始生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtno1" runat="server" Width="110px" title="请双击选择" ondblclick="OnDbClick('txtno1')" onchange="OnBlur('txtno1')"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">行号：</asp:Label></TD>
					<TD><asp:TextBox id="txtseq1" runat="server" Width="50px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">结束生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtno2" runat="server" Width="110px" title="请双击选择" ondblclick="OnDbClick('txtno2')" onchange="OnBlur('txtno2')"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label4" runat="server">行号：</asp:Label></TD>
					<TD><asp:TextBox id="txtseq2" runat="server" Width="50px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label5" runat="server">起始预开工日：</asp:Label></TD>
					<TD><asp:TextBox id="txtDate1" runat="server" Width="110px" title="请双击选择" ondblclick="OnDbClick('txtDate1')" onchange="OnBlur('txtDate1')"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label6" runat="server">结束预开工日：</asp:Label></TD>
					<TD><asp:TextBox id="txtDate2" runat="server" Width="110px" title="请双击选择" ondblclick="OnDbClick('txtDate2')" onchange="OnBlur('txtDate2')"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label7" runat="server">结束生产订单号和结束预开工日必须填写</asp:Label></TD>
					<TD></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
