<%@ Page language="c#" Codebehind="work_main_manage.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.work_main_manage" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>用品</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="work_main_manage" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<asp:TextBox id="txtdialog" runat="server" style="DISPLAY:none"></asp:TextBox>
		</form>
		<script language="javascript">
		// 选择框的工具条（筛选、搜索）按页面文件名称提交本页的表单
		var work_main_purchase_manage_add_main_things_main = document.forms["work_main_manage"];
		</script>
	</body>
</HTML>
