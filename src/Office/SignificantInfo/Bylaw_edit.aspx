<%@ Page language="c#" Codebehind="Bylaw_edit.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SignificantInfo.Bylaw_edit" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>修改规章</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 双击时间：选择日期（CommonUtility/comInterface/Calendar_choose 返回 yyyy/m/d）
			function time_ondblclick()
			{
				JSU.dialog("../../CommonUtility/comInterface/Calendar_choose.aspx", 300, 260, function(r){ if(r) document.getElementById("txtTime").value = r; });
			}
			// 双击执行部门：输入部门编号或名称，离开时换成部门名称（没有部门选择框）
			function txtDepartment_DblClick()
			{
				document.getElementById("txtDepartmentID").select();
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Bylaw_edit" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<fieldset id="fieldset1" runat="server" style="MARGIN: 6px">
				<legend>规章</legend>
				<table cellSpacing="4" cellPadding="0" border="0">
					<tr><td><asp:Label id="Label4" runat="server">主　　题</asp:Label></td><td colspan="3"><asp:TextBox id="txtSubject" runat="server" Width="360px" MaxLength="100"></asp:TextBox></td></tr>
					<tr><td><asp:Label id="Label2" runat="server">执行时间</asp:Label></td><td><asp:TextBox id="txtTime" runat="server" Width="120px"></asp:TextBox></td>
						<td><asp:Label id="Label9" runat="server">编 制 人</asp:Label></td><td><asp:TextBox id="txtWriter" runat="server" Width="120px" ReadOnly="True"></asp:TextBox></td></tr>
					<tr><td><asp:Label id="Label1" runat="server">执行部门</asp:Label></td><td colspan="3"><asp:TextBox id="txtDepartmentID" runat="server" Width="200px" AutoPostBack="True"></asp:TextBox></td></tr>
				</table>
			</fieldset>
			<fieldset id="fieldset3" runat="server" style="MARGIN: 6px">
				<legend><asp:Label id="Label3" runat="server">内容</asp:Label></legend>
				<asp:TextBox id="txtContent" runat="server" Width="440px" Height="180px" TextMode="MultiLine"></asp:TextBox>
			</fieldset>
			<asp:Label id="LbeInfo1" runat="server" Visible="False"></asp:Label>
			<asp:Label id="LbeInfo2" runat="server" Visible="False"></asp:Label>
			<asp:Label id="LbeInfo3" runat="server" Visible="False"></asp:Label>
		</form>
	</body>
</HTML>
