<%@ Page language="c#" Codebehind="client_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.CorporationInfo.client_main" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>客户档案</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function Print(sTableName)
			{
				// 打印数据表格：以表名(title1)为标题，由浏览器打印本页
				document.title=(typeof(title1)!="undefined")?title1:sTableName;
				window.print();
			}
			function ShowLockDialog(sGuid)
			{
				// 锁定：在 Lock.aspx 中选择看不到这些数据的岗位；所选记录的自动编号（以逗号分隔）作为 dialogArguments 传入
				return window.showModalDialog("../../Lock.aspx",sGuid,"dialogWidth:460px;dialogHeight:360px;help:no;status:no;resizable:yes");
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="client_main" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
			<INPUT id="Hidden1" type="hidden" name="Hidden1" runat="server">
		</form>
	</body>
</HTML>
