<%@ Page language="c#" Codebehind="rolebill01.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Print.rolebill01" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印完工单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 双击文本框：记下双击的文本框，提交本页，由服务器打开选择对话框
			function txtDblClick(oText)
			{
				document.getElementById("Hidden1").value=oText.id;
				document.forms["rolebill01"].submit();
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="rolebill01" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 10px">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">起始单据日期</asp:Label></TD>
					<TD><asp:TextBox id="txtStartDate" runat="server" Width="120px" ToolTip="双击选择日期"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">截止单据日期</asp:Label></TD>
					<TD><asp:TextBox id="txtEndDate" runat="server" Width="120px" ToolTip="双击选择日期"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">起始生产订单号</asp:Label></TD>
					<TD><asp:TextBox id="txtStartId" runat="server" Width="120px" ToolTip="双击选择完工单"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label4" runat="server">截止生产订单号</asp:Label></TD>
					<TD><asp:TextBox id="txtEndId" runat="server" Width="120px" ToolTip="双击选择完工单"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<INPUT id="Hidden1" type="hidden" name="Hidden1" runat="server">
		</form>
	</body>
</HTML>
