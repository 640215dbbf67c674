<%@ Page language="c#" Codebehind="invitePerson.aspx.cs" AutoEventWireup="false" Inherits="brametra.office.Communion.Messenger.invitePerson" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>邀请</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="invitePerson" method="post" runat="server">
			<input type="hidden" id="hidChatRoom" name="hidChatRoom" runat="server">
			<script language="javascript">
				// 聊天窗口把聊天室放在地址的 chatRoom 中；双击在线用户即邀请他
				var m = /[?&]chatRoom=([^&]*)/.exec(window.location.search);
				if (m && document.forms[0].hidChatRoom.value == "")
					document.forms[0].hidChatRoom.value = decodeURIComponent(m[1]);
			</script>
			<div style="MARGIN: 4px">双击在线用户邀请其加入聊天：</div>
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
