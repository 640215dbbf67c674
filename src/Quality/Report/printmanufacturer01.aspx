<%@ Page language="c#" Codebehind="printmanufacturer01.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Report.printmanufacturer01" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>打印厂商检验</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 双击文本框：记下双击的文本框，提交本页，由服务器打开选择对话框
			function txtDblClick(oText)
			{
				document.getElementById("Hidden1").value=oText.id;
				document.forms["printmanufacturer01"].submit();
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="printmanufacturer01" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 10px">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">厂商类别</asp:Label></TD>
					<TD noWrap><asp:RadioButtonList id="rdlType" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="V" Selected="True">采购</asp:ListItem><asp:ListItem Value="S">外协</asp:ListItem></asp:RadioButtonList></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label11" runat="server">起始检验单号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtStartIqcno" runat="server" Width="120px" ToolTip="双击选择检验单"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label13" runat="server">行号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtStartSeq" runat="server" Width="50px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label12" runat="server">截止检验单号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtEndIqcno" runat="server" Width="120px" ToolTip="双击选择检验单"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label14" runat="server">行号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtEndSeq" runat="server" Width="50px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label4" runat="server">起始检验日期</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtStartDate" runat="server" Width="120px" ToolTip="双击选择日期"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label5" runat="server">截止检验日期</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtEndDate" runat="server" Width="120px" ToolTip="双击选择日期"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label6" runat="server">起始物料编号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtStartPart" runat="server" Width="120px" ToolTip="双击选择物料"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label7" runat="server">截止物料编号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtEndPart" runat="server" Width="120px" ToolTip="双击选择物料"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label9" runat="server">起始厂商编号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtStartVendor" runat="server" Width="120px" ToolTip="双击选择厂商"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label8" runat="server">截止厂商编号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtEndVendor" runat="server" Width="120px" ToolTip="双击选择厂商"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<INPUT id="Hidden1" type="hidden" name="Hidden1" runat="server">
		</form>
	</body>
</HTML>
