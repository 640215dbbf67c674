<%@ Page language="c#" Codebehind="innerShortMessage_main_Add.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.innerShortMessage_main_Add" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>发送短信息</title>
		<script language="javascript">
		// 双击收信人：选择人员（确定或双击人员后提交本页，服务器把选中的人加到收信人中）
		function DBClick()
		{
			JSU.dialog("innerShortMessage_SelectPerson.aspx", 420, 500, "document.forms[0]", null);
		}
		</script>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="innerShortMessage_main_Add" method="post" runat="server">
			<table style="FONT-SIZE:9pt">
				<tr><td>收信人</td><td><textarea id="TEXTAREA2" runat="server" rows="2" style="WIDTH:400px" title="双击选择"></textarea></td></tr>
				<tr><td>内容</td><td><textarea id="TEXTAREA1" runat="server" rows="6" style="WIDTH:400px"></textarea></td></tr>
			</table>
		</form>
	</body>
</HTML>
