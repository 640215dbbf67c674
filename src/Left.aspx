<%@ Page language="c#" Codebehind="Left.aspx.cs" AutoEventWireup="false" Inherits="brametra.Left" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>功能菜单</title>
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		var bSyncingTree=false;
		// 菜单树选中的节点改变时（如用键盘移动选中的节点）：右侧主框架显示该节点的子菜单。
		// 用鼠标单击节点时，节点的链接自己会在主框架中打开。
		function RefreshMainFrame()
		{
			if(bSyncingTree || (window.event && window.event.type=='click'))
				return;
			var tv=document.getElementById('tvMenu');
			if(tv==null || tv.getTreeNode==null)
				return;
			var node=tv.getTreeNode(tv.selectedNodeIndex);
			if(node!=null && node.getAttribute('NavigateUrl')!=null && node.getAttribute('NavigateUrl')!='')
				window.parent.frames['main'].location=node.getAttribute('NavigateUrl');
		}
		// 找到节点下一级节点的容器
		function GetChildContainer(node)
		{
			for(var i=0;i<node.childNodes.length;i++)
				if(node.childNodes[i].className=='iewc-tc')
					return node.childNodes[i];
			return null;
		}
		// 展开一个节点（已展开的不动）
		function ExpandNode(node)
		{
			var c=GetChildContainer(node);
			if(c!=null && c.style.display=='none' && c.childNodes.length>0 && typeof(_iewc)!='undefined')
				_iewc.toggle('tvMenu',node.getAttribute('index'));
		}
		// 全部展开菜单树
		function ExpandAll()
		{
			var tv=document.getElementById('tvMenu');
			if(tv==null)
				return;
			var nodes=tv.getElementsByTagName('DIV');
			for(var i=0;i<nodes.length;i++)
				if(nodes[i].className=='iewc-tn')
					ExpandNode(nodes[i]);
		}
		// 主框架双击进入下级菜单时调用（nSelectMenuID 为要选中的菜单编号）：展开并选中菜单树中的该节点
		function ExpandAndSelect()
		{
			var nMenuID=document.getElementById('nSelectMenuID').value;
			var tv=document.getElementById('tvMenu');
			if(tv==null || nMenuID=='')
				return;
			var nodes=tv.getElementsByTagName('DIV');
			for(var i=0;i<nodes.length;i++)
			{
				if(nodes[i].className=='iewc-tn' && nodes[i].getAttribute('nodedata')==nMenuID)
				{
					var rgParent=new Array();
					for(var e=nodes[i].parentNode;e!=null && e!=tv;e=e.parentNode)
						if(e.className=='iewc-tn')
							rgParent[rgParent.length]=e;
					for(var j=rgParent.length-1;j>=0;j--)
						ExpandNode(rgParent[j]);
					if(typeof(_iewc)!='undefined')
					{
						bSyncingTree=true;
						_iewc.sel('tvMenu',nodes[i].getAttribute('index'));
						bSyncingTree=false;
					}
					if(nodes[i].scrollIntoView)
						nodes[i].scrollIntoView(false);
					return;
				}
			}
		}
		</script>
	</HEAD>
	<body bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Left" method="post" runat="server">
			<asp:Table id="Table1" runat="server" Width="100%" CellPadding="2" CellSpacing="0" BackColor="#6699CC" ForeColor="White" Font-Size="10pt">
				<asp:TableRow>
					<asp:TableCell Font-Bold="True">功能菜单</asp:TableCell>
				</asp:TableRow>
			</asp:Table>
			<IMG id="imgExpandAll" style="CURSOR: hand" onclick="ExpandAll()" alt="全部展开" src="images/blank.gif" runat="server">
			<INPUT id="btnExpandAndSelect" style="DISPLAY: none" onclick="ExpandAndSelect()" type="button" value="展开并选中">
			<iewc:TreeView id="tvMenu" runat="server" Target="main">
				<iewc:TreeNode Text="和谐制造业管理软件" NavigateUrl="MainFrame.aspx" Target="main" Expanded="True" ImageUrl="images/blank.gif"></iewc:TreeNode>
			</iewc:TreeView>
		</form>
	</body>
</HTML>
