<%@ Page language="c#" Codebehind="flowSet_selectPerson.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.flowSet_selectPerson" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>选择经办人</title>
		<script language="javascript">
		// 选岗位：提交（?cg=true&txt=ListBox1，岗位名称在 Hidden1 中），服务器列出该岗位的用户；
		// 双击用户：加到经办人中（每人后跟逗号）
		function Position_OnChange(list)
		{
			var f = document.forms["flowSet_selectPerson"];
			f.elements["Hidden1"].value = list.options[list.selectedIndex].text;
			f.action = "flowSet_selectPerson.aspx?cg=true&txt=ListBox1";
			f.submit();
		}
		function Person_OnDblClick(list)
		{
			if (list.selectedIndex < 0) return;
			var t = document.getElementById("TEXTAREA1"), u = list.options[list.selectedIndex].text + ",";
			if (("," + t.value).indexOf("," + u) < 0) t.value += u;
		}
		</script>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="flowSet_selectPerson" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOk" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnAbandon" Text="清空" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table style="FONT-SIZE:9pt">
				<tr><td><asp:Label id="Label1" runat="server">岗位</asp:Label></td><td><asp:Label id="Label2" runat="server">人员（双击选择）</asp:Label></td></tr>
				<tr><td><asp:ListBox id="ListBox1" runat="server" Rows="10" Width="150px" onchange="Position_OnChange(this)"></asp:ListBox></td>
					<td><asp:ListBox id="ListBox2" runat="server" Rows="10" Width="150px" ondblclick="Person_OnDblClick(this)"></asp:ListBox></td></tr>
				<tr><td colspan="2"><asp:Label id="Label3" runat="server">经办人</asp:Label><br><textarea id="TEXTAREA1" runat="server" rows="3" style="WIDTH:300px"></textarea></td></tr>
			</table>
			<textarea id="HiddenTEXTAREA2" runat="server" style="DISPLAY:none"></textarea>
			<input type="hidden" id="Hidden1" name="Hidden1" runat="server">
			<asp:ListBox id="HiddenListBox3" runat="server" style="DISPLAY:none"></asp:ListBox>
		</form>
	</body>
</HTML>
