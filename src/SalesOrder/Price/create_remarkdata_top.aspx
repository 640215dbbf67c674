<%@ Page language="c#" Codebehind="create_remarkdata_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Price.create_remarkdata_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>create_remarkdata_top</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击备注组：备注选择把所选放进会话后返回 "SubmitForm"，本页回传取回
		function dblClick()
		{
			JSU.dialog("edit_urgedata_choose.aspx", 480, 350, function(r)
			{
				if (r == "SubmitForm")
					document.forms[0].submit();
			});
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="create_remarkdata_top" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnAdd" Text="增加" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnDelete" Text="删除" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="Toolbar2" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnAddRowEdit" Text="增行" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnEditRow" Text="改行" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnDeleteEdit" Text="删除" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExitEdit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="Toolbar3" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSaveAddRow" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExitAddRow" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:Toolbar id="Toolbar4" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSaveEditRow" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExitEditRow" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="tblForm" cellSpacing="1" cellPadding="1" border="0" style="FONT-SIZE: 9pt">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">报价单号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtQuoteID" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">客户编号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtClientID" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">客户名称</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtClientName" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label4" runat="server">备注组</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtGroupCode" runat="server"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>

