<%@ Page language="c#" Codebehind="File_left.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.File.File_left" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>文件夹</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		function Tree() { return document.getElementById("f_tvMenu"); }
		function NodeText(idx) { var n = Tree().getTreeNode(idx); return n ? n.getAttribute("text") : ""; }
		// 选中文件夹：工具条的新建可用（根节点不可用）
		function tvMenu_onselectedindexchange()
		{
			HideMenu();
			var idx = Tree().selectedNodeIndex;
			if (idx == "0")
				parent.frames['frame_top'].location = "File_top.aspx?action=DisableAdd,DisableEdit,DisableDelete";
			else
				parent.frames['frame_top'].location = "File_top.aspx?action=EnableAdd,DisableEdit,DisableDelete&FolderName=" + encodeURIComponent(NodeText(idx));
		}
		function tvMenu_onhover() { }
		// 右键菜单：根节点上新建文件夹，文件夹上重命名、删除
		function tvMenu_oncontextmenu()
		{
			var e = window.event, t = Tree(), idx = t.hoverNodeIndex || t.selectedNodeIndex;
			if (!idx) return true;
			t.clickedNodeIndex = idx;
			var m = document.getElementById("ctxMenu");
			document.getElementById("mnuAdd").style.display = idx == "0" ? "block" : "none";
			document.getElementById("mnuEdit").style.display = idx == "0" ? "none" : "block";
			document.getElementById("mnuDelete").style.display = idx == "0" ? "none" : "block";
			m.style.left = e.clientX + "px"; m.style.top = e.clientY + "px"; m.style.display = "block";
			e.returnValue = false;
			return false;
		}
		function HideMenu() { document.getElementById("ctxMenu").style.display = "none"; }
		function AddFolder()
		{
			HideMenu();
			JSU.dialog("Edit.aspx?sTitle=" + encodeURIComponent("新建文件夹") + "&sSrc=AddFolder.aspx&QueryPara=a=", 300, 150, function(r) {
				if (r) { parent.frames['frame_top'].location = "File_top.aspx"; location = "File_left.aspx"; }
			});
		}
		function EditFolder()
		{
			HideMenu();
			JSU.dialog("Edit.aspx?sTitle=" + encodeURIComponent("重命名文件夹") + "&sSrc=EditFolder.aspx&QueryPara=FolderName=" + encodeURIComponent(NodeText(Tree().clickedNodeIndex)), 300, 150, function(r) {
				if (r) { parent.frames['frame_top'].location = "File_top.aspx"; location = "File_left.aspx"; }
			});
		}
		function Xml(s) { return String(s).replace(/&/g, "&amp;").replace(/</g, "&lt;").replace(/>/g, "&gt;"); }
		// 删除文件夹及其中的文件：调用 FileTreeWebService 的 DeleteTreeNode，然后刷新三个框架
		function DeleteFolder()
		{
			HideMenu();
			var f = document.forms["File_left"], text = NodeText(Tree().clickedNodeIndex);
			if (!confirm("删除文件夹将同时删除其中的文件，确定要删除“" + text + "”吗？")) return;
			var body = '<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/"><soap:Body>'
				+ '<DeleteTreeNode xmlns="http://tempuri.org/"><sContextNodeText>' + Xml(encodeURIComponent(text)) + '</sContextNodeText>'
				+ '<sUserID>' + Xml(encodeURIComponent(f.elements["userid"].value)) + '</sUserID>'
				+ '<applicationPath>' + Xml(encodeURIComponent(f.elements["applicationpath"].value)) + '</applicationPath></DeleteTreeNode></soap:Body></soap:Envelope>';
			var x = new XMLHttpRequest();
			x.open("POST", "FileTreeWebService.asmx", false);
			x.setRequestHeader("Content-Type", "text/xml; charset=utf-8");
			x.setRequestHeader("SOAPAction", '"http://tempuri.org/DeleteTreeNode"');
			x.send(body);
			if (x.status != 200) { alert("删除文件夹出错！"); return; }
			parent.frames['frame_top'].location = 'File_top.aspx';
			parent.frames['frame_main'].location = 'File_main.aspx';
			parent.frames['frame_below'].location = 'File_below.aspx';
			location = 'File_left.aspx';
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout" onclick="HideMenu()">
		<form id="File_left" method="post" runat="server">
			<iewc:TreeView id="f_tvMenu" runat="server">
				<iewc:TreeNode Text="个人文件柜" Expanded="True" ImageUrl="~/images/blank.gif"></iewc:TreeNode>
			</iewc:TreeView>
			<div id="ctxMenu" style="DISPLAY:none;POSITION:absolute;BORDER:1px solid #808080;BACKGROUND-COLOR:#ffffff;FONT-SIZE:9pt">
				<a id="mnuAdd" href="javascript:AddFolder()">新建文件夹</a>
				<a id="mnuEdit" href="javascript:EditFolder()">重命名</a>
				<a id="mnuDelete" href="javascript:DeleteFolder()">删除</a>
			</div>
		</form>
	</body>
</HTML>
