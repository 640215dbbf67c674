<%@ Page language="c#" Codebehind="main.aspx.cs" AutoEventWireup="false" Inherits="brametra.office.SysManage.forum.main" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>论坛用户权限</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 点击权限按钮（0-5）：记在本行的 hidOnclick 中，并标出所选的按钮
			function input_click()
			{
				var b = window.event ? window.event.srcElement || window.event.target : null;
				if (!b || b.type != "button") return;
				var cell = b.parentNode;
				var inputs = cell.getElementsByTagName("INPUT");
				for (var i = 0; i < inputs.length; i++)
				{
					if (inputs[i].type == "hidden") inputs[i].value = b.value;
					else if (inputs[i].type == "button") { inputs[i].style.color = inputs[i] == b ? "blue" : ""; inputs[i].style.border = inputs[i] == b ? "1px groove" : ""; }
				}
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="main" method="post" runat="server">
			<input type="hidden" id="HidForumNO" name="HidForumNO" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
