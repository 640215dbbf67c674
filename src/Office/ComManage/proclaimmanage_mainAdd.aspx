<%@ Page language="c#" Codebehind="proclaimmanage_mainAdd.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.proclaimmanage_mainAdd" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>增加公告通知</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击发布范围、生效日期、终止日期：回发，由页面打开部门选择或日期对话框
		function TextBoxes_OnDblClick(kind)
		{
			document.forms[0].HiddenCommon.value = kind;
			document.forms[0].submit();
			return false;
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="proclaimmanage_mainAdd" method="post" runat="server">
			<input id="HiddenCommon" type="hidden" name="HiddenCommon">
			<table cellSpacing="0" cellPadding="4" width="100%" border="0" style="FONT-SIZE: 9pt">
				<tr>
					<td noWrap width="80"><asp:Label id="Label1" runat="server">发布范围</asp:Label></td>
					<td><asp:TextBox id="txtIssuanceRange" runat="server" Width="360px" ToolTip="部门编号，以逗号分隔；双击选择部门"></asp:TextBox>
						<asp:CheckBox id="CheckBox1" runat="server" Text="同时发短信通知"></asp:CheckBox></td>
				</tr>
				<tr>
					<td noWrap><asp:Label id="Label2" runat="server">标题</asp:Label></td>
					<td><asp:TextBox id="txtTitle" runat="server" Width="360px" MaxLength="50"></asp:TextBox></td>
				</tr>
				<tr>
					<td noWrap><asp:Label id="Label3" runat="server">生效日期</asp:Label></td>
					<td><asp:TextBox id="txtInureDate" runat="server" Width="120px" ToolTip="双击选择日期"></asp:TextBox>
						<asp:Label id="Label4" runat="server">终止日期</asp:Label>
						<asp:TextBox id="txtEndDate" runat="server" Width="120px" ToolTip="双击选择日期"></asp:TextBox></td>
				</tr>
				<tr>
					<td noWrap vAlign="top"><asp:Label id="Label5" runat="server">内容</asp:Label></td>
					<td><asp:TextBox id="txtContent" runat="server" Width="100%" Height="240px" TextMode="MultiLine"></asp:TextBox></td>
				</tr>
			</table>
		</form>
	</body>
</HTML>
