<%@ Page language="c#" Codebehind="item_Correlation.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.Item.item_Correlation" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>相关记录</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 选择了文件：把文件名放进同一格的文本框
			function fileInputOnChange()
			{
				var ev=window.event;
				var src=ev==null?null:(ev.srcElement?ev.srcElement:ev.target);
				if(src==null)
					return;
				var tb=src.nextSibling;
				while(tb!=null && tb.tagName!="INPUT")
					tb=tb.nextSibling;
				if(tb!=null)
					tb.value=src.value;
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="item_Correlation" method="post" encType="multipart/form-data" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
