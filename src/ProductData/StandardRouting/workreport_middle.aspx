<%@ Page language="c#" Codebehind="workreport_middle.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardRouting.workreport_middle" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>工作报表</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function SelectWPNumFrom()
			{
				// 打开选择对话框，返回后提交本页，由页面读取选中的值
				var o=window.event?window.event.srcElement:null;
				var id=(o&&o.id)?o.id:"";
				JSU.dialog("techedit_d_selectWPName_dialog.aspx",640,420,"document.workreport_middle","workreport_middle.aspx?clickedid=txtWFrom");
			}
			function SelectWPNumTo()
			{
				// 打开选择对话框，返回后提交本页，由页面读取选中的值
				var o=window.event?window.event.srcElement:null;
				var id=(o&&o.id)?o.id:"";
				JSU.dialog("techedit_d_selectWPName_dialog.aspx",640,420,"document.workreport_middle","workreport_middle.aspx?clickedid=txtWTo");
			}
			function SelectMaterielFrom()
			{
				// 打开选择对话框，返回后提交本页，由页面读取选中的值
				var o=window.event?window.event.srcElement:null;
				var id=(o&&o.id)?o.id:"";
				JSU.dialog("techquery_txtFromDbl_dialog.aspx",700,450,"document.workreport_middle","workreport_middle.aspx?clickedid=txtMFrom");
			}
			function SelectMaterielTo()
			{
				// 打开选择对话框，返回后提交本页，由页面读取选中的值
				var o=window.event?window.event.srcElement:null;
				var id=(o&&o.id)?o.id:"";
				JSU.dialog("techquery_txtToDbl_dialog.aspx",700,450,"document.workreport_middle","workreport_middle.aspx?clickedid=txtMTo");
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="workreport_middle" method="post" runat="server">
			<table cellSpacing="0" cellPadding="2" border="0" style="FONT-SIZE: 9pt">
				<tr>
					<td><asp:RadioButton id="RadioButton1" runat="server" AutoPostBack="True" Text="按工作中心"></asp:RadioButton></td>
					<td><asp:Label id="Label1" runat="server">工作中心编号从</asp:Label></td>
					<td><asp:TextBox id="txtWFrom" runat="server" ToolTip="双击选择工作中心"></asp:TextBox></td>
					<td><asp:Label id="Label2" runat="server">到</asp:Label></td>
					<td><asp:TextBox id="txtWTo" runat="server" ToolTip="双击选择工作中心"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:RadioButton id="RadioButton2" runat="server" AutoPostBack="True" Text="按物料"></asp:RadioButton></td>
					<td><asp:Label id="Label3" runat="server">物料编号从</asp:Label></td>
					<td><asp:TextBox id="txtMFrom" runat="server" ToolTip="双击选择物料"></asp:TextBox></td>
					<td><asp:Label id="Label4" runat="server">到</asp:Label></td>
					<td><asp:TextBox id="txtMTo" runat="server" ToolTip="双击选择物料"></asp:TextBox></td>
				</tr>
			</table>
		</form>
	</body>
</HTML>
