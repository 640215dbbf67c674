<%@ Page language="c#" Codebehind="Main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.Messenger.Main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>即时信息</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 调用 ChatWebService.asmx 的方法（HTTP POST），返回结果的 XML 文档
			function chat_call(method, args)
			{
				var x = new XMLHttpRequest();
				x.open("POST", "ChatWebService.asmx/" + method, false);
				x.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
				x.send(args);
				return x.responseXML;
			}
			function uid() { return encodeURIComponent(document.forms[0].userID.value); }
			function text(n, tag) { var e = n.getElementsByTagName(tag)[0]; return e && e.firstChild ? e.firstChild.nodeValue : ""; }
			// 联系人列表（GetContactList 同时登记本用户在线），每 5 秒刷新
			function contacts_refresh()
			{
				var doc = chat_call("GetContactList", "userID=" + uid());
				var list = doc ? doc.getElementsByTagName("ContactInfo") : [];
				var html = "";
				for (var i = 0; i < list.length; i++)
				{
					var name = text(list[i], "name");
					html += "<TR><TD>" + name + "</TD><TD>" + (text(list[i], "state") == "online" ? "在线" : "离线") + "</TD>"
						+ "<TD><A href=\"#\" onclick=\"contact_relation('" + name + "');return false;\">" + text(list[i], "relation") + "</A></TD>"
						+ "<TD><A href=\"#\" onclick=\"contact_delete('" + name + "');return false;\">删除</A></TD></TR>";
				}
				document.getElementById("contacts").innerHTML = "<TABLE cellSpacing=\"4\">" + html + "</TABLE>";
				window.setTimeout(contacts_refresh, 5000);
			}
			function contact_delete(name)
			{
				if (window.confirm("您确定要删除联系人" + name + "吗？"))
					chat_call("DeleteContact", "userID=" + uid() + "&contactID=" + encodeURIComponent(name));
			}
			function contact_relation(name)
			{
				var r = window.prompt("联系人" + name + "的关系：", "");
				if (r)
					chat_call("ChangeContactRelation", "userID=" + uid() + "&contactID=" + encodeURIComponent(name) + "&relation=" + encodeURIComponent(encodeURIComponent(r)));
			}
			function state_change(s) { chat_call("ChangeState", "userID=" + uid() + "&state=" + s); }
			// 关闭窗口时登记离线：Chromium 不许在 unload 中发同步请求，有 sendBeacon（或 fetch keepalive）的浏览器用它发送
			function state_leave()
			{
				var args = "userID=" + uid() + "&state=offline";
				if (navigator.sendBeacon)
					navigator.sendBeacon("ChatWebService.asmx/ChangeState", new Blob([args], { type: "application/x-www-form-urlencoded" }));
				else if (window.fetch)
					fetch("ChatWebService.asmx/ChangeState", { method: "POST", keepalive: true, headers: { "Content-Type": "application/x-www-form-urlencoded" }, body: args });
				else
					state_change("offline");
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout" onload="contacts_refresh()" onunload="state_leave()">
		<form id="Main" method="post" runat="server">
			<TABLE cellSpacing="6" cellPadding="0" border="0">
				<TR><TD><A id="lnkAddContact" href="AddContactPage.aspx" target="_blank">添加联系人</A></TD></TR>
				<TR><TD><A id="lnkChat" href="Chat.aspx" target="_blank" onclick="window.open(this.href);return false;">即时聊天</A></TD></TR>
				<TR><TD>状态：<select id="selState" onchange="state_change(this.value)"><option value="online">在线</option><option value="offline">离线</option></select></TD></TR>
			</TABLE>
			<div id="contacts"></div>
		</form>
	</body>
</HTML>
