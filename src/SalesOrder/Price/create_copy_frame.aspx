<%@ Page language="c#" Codebehind="create_copy_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Price.create_copy_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>create_copy_frame</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击前缀：单据前缀选择把所选放进会话后返回 "SubmitForm"，本页回传取回
		function dblClick()
		{
			JSU.dialog("prefix_choose.aspx", 480, 350, function(r)
			{
				if (r == "SubmitForm")
					document.forms[0].submit();
			});
		}
		// 回车当作 Tab
		function txt_Onclick(t)
		{
			var e = window.event;
			if (e != null && e.keyCode == 13)
			{
				e.keyCode = 9;
				return false;
			}
			return true;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="create_copy_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="tblForm" cellSpacing="1" cellPadding="1" border="0" style="FONT-SIZE: 9pt">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">单据前缀</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtPrefix" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">新报价单号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtNewQuoteID" runat="server"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
