<%@ Page language="c#" Codebehind="proof_users_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.SoftwareInfo.proof_users_main" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>单据用户</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 新增行的用户帐号输入框：失去焦点时回发本页检查帐号，双击时回发本页打开选择用户对话框
			function ONblur()
			{
				document.proof_users_main.action="proof_users_main.aspx?OnblurID=true";
				document.proof_users_main.submit();
			}
			function UserIDdbClick()
			{
				document.proof_users_main.action="proof_users_main.aspx?OndbclickID=true";
				document.proof_users_main.submit();
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="proof_users_main" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
