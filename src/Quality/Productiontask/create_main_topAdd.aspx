<%@ Page language="c#" Codebehind="create_main_topAdd.aspx.cs" AutoEventWireup="false" Inherits="brametra.Quality.Productiontask.create_main_topAdd" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>生产检验单</title>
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
		// 双击（或点击按钮格）：记下栏位名称，提交本页，由服务器打开选择对话框
		function DataGridPro_OnDblClick(name)
		{
			HiddenSet("HiddenCommon", name).submit();
			return false;
		}
		function DataGridPro_OnClick(name)
		{
			return DataGridPro_OnDblClick(name);
		}
		function TextBoxCommon_onDblClick(name)
		{
			return DataGridPro_OnDblClick(name);
		}
		// 格子取得焦点：记下格子名称（删行、检查时用）
		function DataGridPro_OnFocus(name)
		{
			HiddenSet("HiddenCommonLocation", name);
			return true;
		}
		// 格子修改后回传，由服务器检查
		function DataGridPro_onchange(name)
		{
			if (name)
				HiddenSet("HiddenCommonLocation", name);
			document.forms[0].submit();
			return true;
		}
		// 点击行首格：选中该行（删行用）
		function Color_OnClick(obj)
		{
			for (var i = 0; i < obj.parentNode.parentNode.rows.length; i++)
				obj.parentNode.parentNode.rows[i].style.fontWeight = "";
			obj.parentNode.style.fontWeight = "bold";
			HiddenSet("HiddenCommonLocation", obj.id);
		}
		function Color_Onblur(obj)
		{
			obj.parentNode.style.fontWeight = "";
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="create_main_topAdd" method="post" runat="server">
			<table cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
				<tr><td><asp:Label id="Label1" runat="server">预设前缀</asp:Label></td><td><asp:TextBox id="txtPrefix" runat="server" Width="120px" AutoPostBack="True"></asp:TextBox></td><td><asp:Label id="Label2" runat="server">报废单号</asp:Label></td><td><asp:TextBox id="txtScrapOddNumber" runat="server" Width="120px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">报废日期</asp:Label></td><td><asp:TextBox id="txtScrapDate" runat="server" Width="120px"></asp:TextBox></td><td><asp:Label id="Label4" runat="server">状态</asp:Label></td><td><asp:TextBox id="txtStatus" runat="server" Width="120px" ReadOnly="True"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
