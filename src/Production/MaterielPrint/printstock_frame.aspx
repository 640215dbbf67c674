<%@ Page language="c#" Codebehind="printstock_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.MaterielPrint.printstock_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印备料单</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击生产订单号或日期：提交本页，由服务器打开选择对话框
		function OnDbClick(id)
		{
			document.forms["printstock_frame"].action = "printstock_frame.aspx?db=true&txtdb=" + id;
			document.forms["printstock_frame"].submit();
		}
		// 输入后：检查生产订单号或日期
		function OnBlur(id)
		{
			document.forms["printstock_frame"].action = "printstock_frame.aspx?bl=true&txtbl=" + id;
			document.forms["printstock_frame"].submit();
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="printstock_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="6" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">起始生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtno1" runat="server" Width="110px" title="双击选择生产订单" ondblclick="OnDbClick('txtno1')" onchange="OnBlur('txtno1')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server">行号：</asp:Label></TD>
					<TD><asp:TextBox id="txtseq1" runat="server" Width="50px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label3" runat="server" CssClass="MustFillItem">结束生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="txtno2" runat="server" Width="110px" title="双击选择生产订单" ondblclick="OnDbClick('txtno2')" onchange="OnBlur('txtno2')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label4" runat="server">行号：</asp:Label></TD>
					<TD><asp:TextBox id="txtseq2" runat="server" Width="50px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label5" runat="server">起始开工日期：</asp:Label></TD>
					<TD><asp:TextBox id="txtDate1" runat="server" Width="110px" title="双击选择日期" ondblclick="OnDbClick('txtDate1')" onchange="OnBlur('txtDate1')"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label6" runat="server" CssClass="MustFillItem">结束开工日期：</asp:Label></TD>
					<TD><asp:TextBox id="txtDate2" runat="server" Width="110px" title="双击选择日期" ondblclick="OnDbClick('txtDate2')" onchange="OnBlur('txtDate2')"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD colSpan="4"><asp:CheckBox id="CheckBox1" runat="server" Text="只打印未领料的订单" Visible="False"></asp:CheckBox>
						<asp:Label id="Label7" runat="server" ForeColor="Gray">按生产订单号和预开工日的范围打印备料单</asp:Label></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
