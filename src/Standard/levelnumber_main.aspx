<%@ Page language="c#" Codebehind="levelnumber_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Standard.levelnumber_main" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>检验水平</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		function TheForm()
		{
			return document.forms["levelnumber_main"];
		}
		function SetLocation(name)
		{
			var f = TheForm();
			if (f.elements["HiddenCommonLocation"])
				f.elements["HiddenCommonLocation"].value = name;
		}
		// 格子取得焦点：记下格子名称（删行时用）
		function DataGridPro_OnFocus(name)
		{
			SetLocation(name);
			return true;
		}
		// 格子修改后回传：服务器检查编号长度和重复
		function DataGridPro_onchange(name)
		{
			SetLocation(name);
			TheForm().submit();
			return true;
		}
		// 点击行首格：选中该行（删行用）
		function Color_OnClick(obj)
		{
			for (var i = 0; i < obj.parentNode.parentNode.rows.length; i++)
				obj.parentNode.parentNode.rows[i].style.fontWeight = "";
			obj.parentNode.style.fontWeight = "bold";
			SetLocation(obj.id);
		}
		function Color_Onblur(obj)
		{
			obj.parentNode.style.fontWeight = "";
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="levelnumber_main" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<asp:TextBox id="txtEnabled" runat="server" Visible="False"></asp:TextBox>
		</form>
	</body>
</HTML>
