<%@ Page language="c#" Codebehind="consignment_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Carry.consignment_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>出货结转查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击日期框：打开日历，选定后回发，由服务器从 Session 取回日期
		function DataGridPro_OnDblClick()
		{
			var f = document.forms["consignment_main"];
			var url = "../../BaseInfo/CorporationInfo/calendardate_dialog.aspx";
			var done = function(r) { if (r) f.submit(); };
			if (window.JSU) JSU.dialog(url, 300, 250, done);
			else if (window.showModalDialog) done(window.showModalDialog(url, window, "dialogWidth:300px;dialogHeight:250px"));
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="consignment_main" method="post" runat="server">
			<asp:Label id="Label1" runat="server">单据日期：</asp:Label>
			<asp:TextBox id="TextBox1" runat="server"></asp:TextBox>
			<asp:Label id="Label2" runat="server">单据类别：</asp:Label>
			<asp:CheckBox id="CheckBox1" runat="server" Text="出货"></asp:CheckBox>
			<asp:CheckBox id="CheckBox2" runat="server" Text="退货"></asp:CheckBox>
		</form>
	</body>
</HTML>
