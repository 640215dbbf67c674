<%@ Page language="c#" Codebehind="editpurchase1_query_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Order.editpurchase1_query_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>editpurchase1_query_frame</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击选择：第一版没有把选中值交回本页的选择页，这里只选中框内文字，由用户输入
		function selectText() { var o = window.event ? window.event.srcElement : null; if (o && o.select) o.select(); }
		// 日期框失去焦点：带上日期和框名回发，由服务器检查日期（dateonblur / dateonblurid）
		function HaveDate()
		{
			var o = window.event ? window.event.srcElement : document.activeElement;
			if (!o || o.value == "") return;
			var f = document.forms[0];
			f.action = location.pathname + "?dateonblur=" + encodeURIComponent(o.value) + "&dateonblurid=" + o.id;
			f.submit();
		}
		function SelectDate() { selectText(); }
		function SelectEmployee() { selectText(); }
		function myfocus() { }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="editpurchase1_query_frame" method="post" runat="server">
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:Label id="Label1" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label3" runat="server"></asp:Label>
			<asp:Button id="Button1" runat="server" Text="确定" Width="70px"></asp:Button>
			<asp:Button id="Button2" runat="server" Text="取消" Width="70px"></asp:Button>
			<asp:TextBox id="txtBuyer2" runat="server"></asp:TextBox>
			<asp:TextBox id="txtdate2" runat="server"></asp:TextBox>
			<asp:TextBox id="txtBuyer1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtdate1" runat="server"></asp:TextBox>
			<asp:Label id="Label4" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
