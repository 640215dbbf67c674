<%@ Page language="c#" Codebehind="techedit_f.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardRouting.techedit_f" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>工艺路线维护</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function SelectMeasureID()
			{
				// 打开选择对话框，返回后提交本页，由页面读取选中的值（clickedid：双击的输入框，它只有 name）
				var o=window.event?window.event.srcElement:null;
				var id=o?(o.id||o.name||""):"";
				JSU.dialog("techedit_f_selectMeasureID_dialog.aspx",640,420,"document.techedit_f","techedit_f.aspx?clickedid="+id);
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="techedit_f" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
