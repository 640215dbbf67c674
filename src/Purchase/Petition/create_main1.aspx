<%@ Page language="c#" Codebehind="create_main1.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Petition.create_main1" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>请购单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 失去焦点：带上检查项回发本页（haveXxx=true），由服务器检查并补上名称
		function post1(q)
		{
			var f = document.forms["create_main1"];
			f.action = "create_main1.aspx?" + q + "=true";
			f.submit();
		}
		function txtStockNumOnBlur() { post1("haveStockNum"); }
		function txtPrePrefixOnBlur() { post1("havePrePrefix"); }
		function txtDepartmentCodeOnBlur() { post1("haveDepartmentCode"); }
		function txtStockDataOnBlur() { post1("haveStockData"); }
		function txtStockPersonOnBlur() { post1("haveStockPerson"); }
		// 双击选择：第一版的选择页不把选中值交回本页，这里只选中框内文字，由用户输入
		function selectText() { var o = window.event ? window.event.srcElement : null; if (o && o.select) o.select(); }
		function txtDepartmentCodeDblClick() { selectText(); }
		function txtPrePrefixDblClick() { selectText(); }
		function txtStockDataDblClick() { selectText(); }
		function txtStockPersonDblClick() { selectText(); }
		function myMouse1() { }
		function myMouse2() { }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="create_main1" method="post" runat="server">
			<asp:Button id="Button1" runat="server" Text="备注"></asp:Button>
			<asp:Literal id="Literal1" runat="server"></asp:Literal>
			<asp:TextBox id="txtStockNum" runat="server"></asp:TextBox>
			<asp:TextBox id="txtStockData" runat="server" Width="140px"></asp:TextBox>
			<asp:TextBox id="txtStockPerson" runat="server"></asp:TextBox>
			<asp:TextBox id="txtDepartmentCode" runat="server" Width="140px"></asp:TextBox>
			<asp:TextBox id="txtPrePrefix" runat="server" Width="140px"></asp:TextBox>
		</form>
	</body>
</HTML>
