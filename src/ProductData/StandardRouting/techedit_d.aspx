<%@ Page language="c#" Codebehind="techedit_d.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardRouting.techedit_d" %>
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
			function SelectWPNum()
			{
				// 打开选择对话框，返回后提交本页，由页面读取选中的值
				var o=window.event?window.event.srcElement:null;
				var id=(o&&o.id)?o.id:"";
				JSU.dialog("techedit_d_selectWPName_dialog.aspx",640,420,"document.techedit_d",null);
			}
			function SelectEquipNum()
			{
				// 打开选择对话框，返回后提交本页，由页面读取选中的值
				var o=window.event?window.event.srcElement:null;
				var id=(o&&o.id)?o.id:"";
				JSU.dialog("techedit_d_selectEquipName_dialog.aspx",640,420,"document.techedit_d",null);
			}
			function matrix()
			{
				// 打开选择对话框，返回后提交本页，由页面读取选中的值；这一下单击不再当作选中行提交
				// （对话框不阻塞的浏览器里，那次提交会先换掉本页）
				if(window.event)
					window.event.cancelBubble=true;
				var o=window.event?window.event.srcElement:null;
				var id=(o&&o.id)?o.id:"";
				JSU.dialog("matrix_dialog.aspx",500,400,"document.techedit_d",null);
			}
			function Print(sTableName)
			{
				// 打印数据表格：以表名(title1)为标题，由浏览器打印本页
				document.title=(typeof(title1)!="undefined")?title1:sTableName;
				window.print();
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="techedit_d" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<uc1:DataGridPro id="DataGridPro2" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
