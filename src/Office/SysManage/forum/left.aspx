<%@ Page language="c#" Codebehind="left.aspx.cs" AutoEventWireup="false" Inherits="brametra.office.SysManage.forum.left" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>论坛版面</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 右键点击的版面节点（树的节点元素带 index、nodedata）
			function tree_node()
			{
				var e = window.event ? window.event.srcElement || window.event.target : null;
				while (e && !(e.getAttribute && e.getAttribute("index") != null))
					e = e.parentNode;
				return e;
			}
			// 调用 forumNo.asmx 的方法（HTTP POST），返回结果字符串
			function forum_call(method, args)
			{
				var x = new XMLHttpRequest();
				x.open("POST", "forumNo.asmx/" + method, false);
				x.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
				x.send(args);
				var r = /<string[^>]*>([^<]*)<\/string>/.exec(x.responseText);
				return r ? r[1] : "";
			}
			function tree_onhover()
			{
			}
			// 右键菜单：输入名称增加下级版面；“=名称”改名；“-”删除本版面
			function tree_oncontextmenu()
			{
				var n = tree_node();
				if (!n) return true;
				var no = n.getAttribute("nodedata") || "";
				var s = window.prompt("在“" + n.getAttribute("text") + "”下增加版面：输入名称\n改名：输入 =新名称；删除本版面：输入 -", "");
				if (s == null || s == "") return false;
				var r;
				if (s == "-" && no != "")
				{
					if (!window.confirm("您确定要删除此版面吗？")) return false;
					r = forum_call("DeleteNode", "strNodeNo=" + encodeURIComponent(no));
				}
				else if (s.charAt(0) == "=" && no != "")
					r = forum_call("EditNode", "strNodeNo=" + encodeURIComponent(no) + "&strNodeName=" + encodeURIComponent(encodeURIComponent(s.substring(1))));
				else
					r = forum_call("AddNode", "strNewName=" + encodeURIComponent(encodeURIComponent(s)) + "&strParentNo=" + (no == "" ? "null" : encodeURIComponent(no)));
				window.location = "left.aspx";
				return false;
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="left" method="post" runat="server">
			<iewc:TreeView id="TreeView1" runat="server" Target="main">
				<iewc:TreeNode Text="论坛" Expanded="True"></iewc:TreeNode>
			</iewc:TreeView>
			<asp:Button id="Button1" runat="server" Text="刷新" style="DISPLAY: none"></asp:Button>
		</form>
	</body>
</HTML>
