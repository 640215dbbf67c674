<%@ Page language="c#" Codebehind="sys_jobmenu_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.UserManage.sys_jobmenu_main" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>岗位菜单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function SelectAll()
			{
				// 勾选表格中所有可用的“显示”复选框
				var a=document.getElementsByTagName("input");
				for(var i=0;i<a.length;i++)
					if(a[i].type=="checkbox" && !a[i].disabled) a[i].checked=true;
				return false;
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="sys_jobmenu_main" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<asp:Button id="btnSelectAll" runat="server" Text="全选" OnClientClick="return SelectAll();"></asp:Button>
			<asp:Button id="btnReset" runat="server" Text="重置" OnClientClick="this.form.reset();return false;"></asp:Button>
		</form>
	</body>
</HTML>
