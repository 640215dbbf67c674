<%@ Page language="c#" Codebehind="techquery_middle.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardRouting.techquery_middle" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>工艺查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function txtFromDblClick()
			{
				// 打开选择对话框，返回后提交本页，由页面读取选中的值
				var o=window.event?window.event.srcElement:null;
				var id=(o&&o.id)?o.id:"";
				JSU.dialog("techquery_txtFromDbl_dialog.aspx",700,450,"document.techquery_middle","techquery_middle.aspx?clickedid=txtFrom");
			}
			function txtToDblClick()
			{
				// 打开选择对话框，返回后提交本页，由页面读取选中的值
				var o=window.event?window.event.srcElement:null;
				var id=(o&&o.id)?o.id:"";
				JSU.dialog("techquery_txtToDbl_dialog.aspx",700,450,"document.techquery_middle","techquery_middle.aspx?clickedid=txtTo");
			}
			function txtGXFLDblClick()
			{
				// 打开选择对话框，返回后提交本页，由页面读取选中的值
				var o=window.event?window.event.srcElement:null;
				var id=(o&&o.id)?o.id:"";
				JSU.dialog("txtGXFL_dialog.aspx",300,220,"document.techquery_middle",null);
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="techquery_middle" method="post" runat="server">
			<asp:Label id="Label1" runat="server">物料编号从</asp:Label>
			<asp:TextBox id="txtFrom" runat="server" ToolTip="双击选择物料"></asp:TextBox>
			<asp:Label id="Label2" runat="server">到</asp:Label>
			<asp:TextBox id="txtTo" runat="server" ToolTip="双击选择物料"></asp:TextBox>
			<asp:Label id="Label3" runat="server">工序分类</asp:Label>
			<asp:TextBox id="txtGXFL" runat="server" ReadOnly="True" ToolTip="双击选择工序分类"></asp:TextBox>
			<asp:TextBox id="GXFL" runat="server" Visible="False"></asp:TextBox>
		</form>
	</body>
</HTML>
