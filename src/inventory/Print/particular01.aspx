<%@ Page language="c#" Codebehind="particular01.aspx.cs" AutoEventWireup="false" Inherits="brametra.Inventory.Print.particular01" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>明细账</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击输入框：记下要选的内容，提交后由服务器打开选择对话框
		function txtDblClick(obj)
		{
			var f = document.forms["particular01"];
			f.elements["Hidden1"].value = obj.id;
			f.submit();
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="particular01" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="../../images/yes.png"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="../../images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 8px">
				<TR><TD noWrap><asp:Label id="Label1" runat="server">范围：</asp:Label></TD><TD><asp:RadioButtonList id="rdlChoose" runat="server" RepeatDirection="Horizontal" AutoPostBack="True"><asp:ListItem Value="物料" Selected="True">物料</asp:ListItem><asp:ListItem Value="仓库">仓库</asp:ListItem></asp:RadioButtonList></TD></TR>
				<TR><TD noWrap><asp:Label id="Label2" runat="server">起始 物料编号：</asp:Label></TD><TD><asp:TextBox id="txtStartPart" runat="server" AutoPostBack="True"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label3" runat="server">结束 物料编号：</asp:Label></TD><TD><asp:TextBox id="txtEndPart" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label6" runat="server">起始 仓库编号：</asp:Label></TD><TD><asp:TextBox id="txtStartProc" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label7" runat="server">结束 仓库编号：</asp:Label></TD><TD><asp:TextBox id="txtEndProc" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label4" runat="server">起始 日期：</asp:Label></TD><TD><asp:TextBox id="txtStartDate" runat="server"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label5" runat="server">结束 日期：</asp:Label></TD><TD><asp:TextBox id="txtEndDate" runat="server"></asp:TextBox></TD></TR>
			</TABLE>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
		</form>
	</body>
</HTML>
