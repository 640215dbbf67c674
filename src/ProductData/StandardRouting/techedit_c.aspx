<%@ Page language="c#" Codebehind="techedit_c.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardRouting.techedit_c" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>工艺路线维护</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function txtDblClick()
			{
				// 打开选择对话框，返回后提交本页，由页面读取选中的值
				var o=window.event?window.event.srcElement:null;
				var id=(o&&o.id)?o.id:"";
				JSU.dialog("techedit_c_txtDbl_dialog1.aspx",700,450,"document.techedit_c",null);
			}
			function OnKeyDown()
			{
				// 回车：按输入的物料编号查工艺
				if(window.event&&window.event.keyCode==13)
				{
					document.techedit_c.action="techedit_c.aspx?entered=1";
					document.techedit_c.submit();
					return false;
				}
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="techedit_c" method="post" runat="server">
			<table cellSpacing="2" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
				<tr>
					<td vAlign="top"><asp:Label id="Label1" runat="server">物料编号</asp:Label></td>
					<td vAlign="top"><asp:TextBox id="txtMaterielNumber" runat="server" ToolTip="输入物料编号后回车，或双击选择物料"></asp:TextBox></td>
					<td vAlign="top"><asp:Panel id="Panel1" runat="server"></asp:Panel></td>
				</tr>
			</table>
		</form>
	</body>
</HTML>
