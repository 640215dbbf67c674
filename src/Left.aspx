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
		// 菜单树选中的节点改变时：右侧主框架显示该节点的子菜单
		function RefreshMainFrame()
		{
			var tv=document.getElementById('tvMenu');
			if(tv==null || tv.getTreeNode==null)
				return;
			var node=tv.getTreeNode(tv.selectedNodeIndex);
			if(node!=null && node.getAttribute('NavigateUrl')!=null && node.getAttribute('NavigateUrl')!='')
				window.parent.frames['main'].location=node.getAttribute('NavigateUrl');
		}
		// 全部展开菜单树
		function ExpandAll()
		{
			var tv=document.getElementById('tvMenu');
			if(tv==null)
				return;
			var nodes=tv.getElementsByTagName('*');
			for(var i=0;i<nodes.length;i++)
			{
				if(nodes[i].getAttribute('expanded')=='false' && nodes[i].click)
					nodes[i].click();
			}
		}
		// 主框架双击进入下级菜单时调用（nSelectMenuID 为要选中的菜单编号）：展开并选中菜单树中的该节点
		function ExpandAndSelect()
		{
			var nMenuID=document.getElementById('nSelectMenuID').value;
			var tv=document.getElementById('tvMenu');
			if(tv==null || nMenuID=='')
				return;
			var nodes=tv.getElementsByTagName('*');
			for(var i=0;i<nodes.length;i++)
			{
				if(nodes[i].getAttribute('nodedata')==nMenuID)
				{
					var e=nodes[i];
					while(e!=null && e!=tv)
					{
						if(e.style && e.style.display=='none')
							e.style.display='';
						e=e.parentNode;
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
