<%@ Page language="c#" Codebehind="exchangerate_add_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.FinanceInfo.exchangerate_add_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>增加货币汇率</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 双击日期：记下并提交本页，由服务器打开选择框
			function TextBox_OnDblClick()
			{
				document.all.ondblclick.value="true";
				document.forms[0].submit();
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="exchangerate_add_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnNext" Text="下一条" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label1" runat="server">货币名称</asp:Label></TD>
					<TD><asp:TextBox id="txtName" runat="server" Width="150px"></asp:TextBox><font color="red">*</font></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label2" runat="server">会计期间</asp:Label></TD>
					<TD><asp:TextBox id="txtSquen" runat="server" Width="150px"></asp:TextBox><font color="red">*</font></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label3" runat="server">汇率类型</asp:Label></TD>
					<TD><asp:TextBox id="txtType" runat="server" Width="150px"></asp:TextBox><font color="red">*</font></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label4" runat="server">日期</asp:Label></TD>
					<TD><asp:TextBox id="txtDate" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label5" runat="server">汇率值</asp:Label></TD>
					<TD><asp:TextBox id="txtValue" runat="server" Width="150px"></asp:TextBox><font color="red">*</font></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
