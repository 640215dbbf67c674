<%@ Page language="c#" Codebehind="Chat.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.Messenger.Chat" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>即时聊天</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 聊天室 chatName：SendMessage 发言，GetMessage 每 3 秒取别人在 last 之后的发言（第一次以 1900 年取服务器时间）
			var last = "1900-01-01-00-00-00";
			function chat_call(method, args)
			{
				var x = new XMLHttpRequest();
				x.open("POST", "ChatWebService.asmx/" + method, false);
				x.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
				x.send(args);
				return x.responseXML;
			}
			function uid() { return window.opener && window.opener.document.forms[0].userID ? window.opener.document.forms[0].userID.value : ""; }
			function room() { return document.forms[0].chatName.value; }
			function text(n, tag) { var e = n.getElementsByTagName(tag)[0]; return e && e.firstChild ? e.firstChild.nodeValue : ""; }
			function show(sender, content)
			{
				var d = document.createElement("DIV");
				d.appendChild(document.createTextNode(sender + "：" + content));
				document.getElementById("messages").appendChild(d);
			}
			function chat_poll()
			{
				var doc = chat_call("GetMessage", "sender=" + encodeURIComponent(uid()) + "&dateTime=" + last + "&chatRoom=" + encodeURIComponent(room()));
				var list = doc ? doc.getElementsByTagName("Message") : [];
				for (var i = 0; i < list.length; i++)
				{
					if (text(list[i], "content") != "")
						show(text(list[i], "sender"), text(list[i], "content"));
					last = text(list[i], "time").substring(0, 19).replace(/[T:]/g, "-");
				}
				window.setTimeout(chat_poll, 3000);
			}
			function chat_send()
			{
				var t = document.getElementById("txtMessage");
				if (t.value == "") return;
				chat_call("SendMessage", "sender=" + encodeURIComponent(uid()) + "&chatRoom=" + encodeURIComponent(room()) + "&message=" + encodeURIComponent(t.value));
				show(uid(), t.value);
				t.value = "";
			}
			function chat_invite()
			{
				window.open("invitePerson.aspx?chatRoom=" + encodeURIComponent(room()), "_blank", "width=300,height=300");
			}
			// 退出：提交本页（服务器记下“用户退出！”）后关闭
			function chat_exit()
			{
				var x = new XMLHttpRequest();
				x.open("POST", document.forms[0].action, false);
				x.send(new FormData(document.forms[0]));
				window.close();
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout" onload="chat_poll()">
		<form id="Chat" method="post" runat="server">
			<input type="hidden" id="chatName" name="chatName" runat="server">
			<div id="messages" style="BORDER: 1px solid gray; OVERFLOW: auto; HEIGHT: 300px; MARGIN: 6px"></div>
			<div style="MARGIN: 6px">
				<input type="text" id="txtMessage" style="WIDTH: 70%" onkeydown="if(event.keyCode==13){chat_send();return false;}">
				<input type="button" value="发送" onclick="chat_send()">
				<input type="button" value="邀请" onclick="chat_invite()">
				<input type="button" value="退出" onclick="chat_exit()">
			</div>
		</form>
	</body>
</HTML>
