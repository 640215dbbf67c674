<%@ Page language="c#" Codebehind="areapersonnelgrade_below.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Result.areapersonnelgrade_below" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>areapersonnelgrade_below</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 月份表格的输入格：数量、金额只收数字；回车跳到下一格
		function IsNumber(v)
		{
			return v == "" || !isNaN(parseFloat(v)) && isFinite(v);
		}
		function numOnchange()
		{
			var e = window.event ? window.event.srcElement : null;
			if (e != null && !IsNumber(e.value))
			{
				alert("数量必须是数字！");
				e.value = "";
				return false;
			}
			return true;
		}
		function moneyOnchange()
		{
			var e = window.event ? window.event.srcElement : null;
			if (e != null && !IsNumber(e.value))
			{
				alert("金额必须是数字！");
				e.value = "";
				return false;
			}
			return true;
		}
		function MyOnKeyDown()
		{
			var e = window.event;
			if (e != null && e.keyCode == 13)
			{
				var all = document.getElementsByTagName("INPUT");
				for (var i = 0; i < all.length - 1; i++)
					if (all[i] == e.srcElement)
					{
						all[i + 1].focus();
						break;
					}
				return false;
			}
			return true;
		}
		function MyOnKeyUp()
		{
			return true;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="areapersonnelgrade_below" method="post" runat="server">
			<asp:TextBox id="txtEditState" runat="server" style="DISPLAY: none"></asp:TextBox>
			<asp:TextBox id="txtAddState" runat="server" style="DISPLAY: none"></asp:TextBox>
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
