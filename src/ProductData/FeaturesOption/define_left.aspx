<%@ Page language="c#" Codebehind="define_left.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.FeaturesOption.define_left" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>特征选项</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 展开结点：把结点的索引放进 Expand 回发，由服务器填入下一级结点
			function ExpandAdd()
			{
				var ev=window.event;
				var c=ExpandAdd.caller;
				if(c!=null && c.arguments.length>0 && c.arguments[0]!=null && c.arguments[0].treeNodeIndex!=null)
					ev=c.arguments[0];
				// 下级结点已经在树上（如根结点）时只在本页展开
				var n=document.getElementById("TreeView1_n"+String(ev.treeNodeIndex).replace(/\./g,"_"));
				var kids=n==null?null:n.lastChild;
				if(kids!=null && kids.childNodes.length>0)
					return;
				var f=document.forms["define_left"];
				f.Expand.value=ev.treeNodeIndex;
				f.submit();
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="define_left" method="post" runat="server">
			<iewc:TreeView id="TreeView1" runat="server"></iewc:TreeView>
		</form>
	</body>
</HTML>
