<%@ Page language="c#" Codebehind="directcomein_query_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Order.directcomein_query_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>directcomein_query_frame</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击单号栏：记下栏位名称（HiddenCommon，服务器以 RegisterHiddenField 登记），提交本页，由服务器打开单号选择对话框
		function DataGridPro_OnDblClick(name)
		{
			var f = document.forms["directcomein_query_frame"];
			if (f.elements["HiddenCommon"])
				f.elements["HiddenCommon"].value = name;
			f.submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="directcomein_query_frame" method="post" runat="server">
			<table cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 10px">
				<tr><td colspan="2"><asp:Label id="Label8" runat="server">单号范围（双击栏位选择单号）</asp:Label></td></tr>
				<tr><td><asp:Label id="Label1" runat="server">起始单号</asp:Label></td><td><asp:TextBox id="txtCheck_AcceptNum1" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">结束单号</asp:Label></td><td><asp:TextBox id="txtCheck_AcceptNum2" runat="server"></asp:TextBox></td></tr>
				<tr><td colspan="2" align="center"><asp:Button id="Button1" runat="server" Text="确定" Width="70px"></asp:Button>&nbsp;<asp:Button id="Button2" runat="server" Text="取消" Width="70px"></asp:Button></td></tr>
			</table>
		</form>
		<script language="javascript">
		// 记下的栏位名称只用于打开对话框的那一次提交（服务器每次把它登记回来），载入后清空
		if (document.forms["directcomein_query_frame"].elements["HiddenCommon"])
			document.forms["directcomein_query_frame"].elements["HiddenCommon"].value = "";
		</script>
	</body>
</HTML>
