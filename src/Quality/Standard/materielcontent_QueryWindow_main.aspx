<%@ Page language="c#" Codebehind="materielcontent_QueryWindow_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Standard.materielcontent_QueryWindow_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>物料检验内容</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 隐藏栏位（服务器以 RegisterHiddenField 登记）赋值，返回本页表单
		function HiddenSet(name, value)
		{
			var f = document.forms[0];
			if (f.elements[name])
				f.elements[name].value = value;
			return f;
		}
		// 双击编号格：记下格子名称，提交本页，由服务器打开选择对话框
		function DataGridPro_OnDblClick(name)
		{
			HiddenSet("HiddenCommon", name).submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="materielcontent_QueryWindow_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 6px">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">起始物料编号</asp:Label></TD>
					<TD><asp:TextBox id="txtStartManufacturer" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">截止物料编号</asp:Label></TD>
					<TD><asp:TextBox id="txtEndManufacturer" runat="server"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
